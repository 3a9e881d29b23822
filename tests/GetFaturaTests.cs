/*
 * These tests start the stub service once on a free loopback port and point Sabitler at it. They
 * then check GetFatura's returned text, the rows it leaves in FaturaListesi, and its request log
 * with the session id masked. They also check its messages for a rejected session and for an
 * unreachable address. Both tests change the same static Sabitler fields and the shared list, so
 * they depend on xUnit running the tests of one class one after another.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DiaClass;
using Newtonsoft.Json.Linq;
using Xunit;

public class GetFaturaTests
{
    /// <summary>
    /// The static initializer starts a single stub for the whole class, and the stub keeps
    /// listening for the life of the process.
    /// </summary>
    static readonly string Adres = StartStub();

    static string StartStub()
    {
        // Port 0 makes the system choose a free port, and stopping the listener at once lets the
        // stub's HttpListener bind that port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string adres = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/api/v3/";
        free.Stop();
        ErpStub.Start(adres, "oturum");
        return adres;
    }

    [Fact]
    public void GetFatura_lists_the_matching_invoices()
    {
        Sabitler.url = Adres;
        Sabitler.session_id = "oturum";
        Assert.Equal("ok", DynamicCallSiteCache.GetFatura("2", "1", "1", "2026-01-05", "2026-02-01"));
        // Only invoices 101 and 102 are expected to pass the stub's company, period and filter
        // checks, in the order they appear in the file.
        Assert.Equal(new[] { "101", "102" }, DynamicCallSiteCache.FaturaListesi.Select(f => f._key));
        FaturaItem fi = DynamicCallSiteCache.FaturaListesi[0];
        Assert.Equal(("7", "C001", "Ali Ticaret", "1250.5", "Ocak", null), (fi.CARIREF, fi.CARIKOD, fi.UNVAN, fi.NET, fi.ACIKLAMA, fi.stopaj));
        JObject log = JObject.Parse(File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\GetFatura.txt"));
        Assert.Equal("***", (string)log["scf_fatura_listele"]["session_id"]);
    }

    [Fact]
    public void GetFatura_reports_errors_with_an_empty_list()
    {
        Sabitler.url = Adres;
        // The stub rejects this session with code 401, and GetFatura is expected to put that code
        // into its message.
        Sabitler.session_id = "yanlis";
        // A leftover row is added first, so the empty-list check below shows that an error clears
        // old rows.
        DynamicCallSiteCache.FaturaListesi.Add(new FaturaItem());
        Assert.Equal("Fatura getirilirken bir hata oluştu. Code: 401 Message: Invalid session_id",
            DynamicCallSiteCache.GetFatura("2", "1", "1", "2026-01-05", "2026-02-01"));
        Assert.Empty(DynamicCallSiteCache.FaturaListesi);
        // Nothing answers on loopback port 1, so the call fails with a connection error instead of
        // returning a service code.
        Sabitler.url = "http://127.0.0.1:1/api/v3/";
        Assert.Equal("Fatura getirilirken, bağlantı hatası oluştu.", DynamicCallSiteCache.GetFatura("2", "1", "1", "2026-01-05", "2026-02-01"));
    }
}
