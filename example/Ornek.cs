/*
 * Command-line demo: sets the service address and session from arguments, then prints GetFatura's
 * result and every listed invoice.
 */
#:project ../src/DiaClass.csproj
using DiaClass;

Sabitler.url = args[0];
Sabitler.session_id = args[1];
Console.WriteLine(DynamicCallSiteCache.GetFatura(args[2], args[3], args[4], args[5], args[6]));
foreach (FaturaItem fi in DynamicCallSiteCache.FaturaListesi)
    Console.WriteLine($"{fi._key} {fi.CARIKOD} {fi.UNVAN} {fi.NET}");
