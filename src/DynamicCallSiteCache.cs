/*
 * Fetches a filtered list of records of one turu for a tarih range and loads them into the shared
 * FaturaListesi. GetFatura builds a scf_fatura_listele request, logs a copy with session_id
 * masked, sends it through Sabitler.sendMessageToServer with Sabitler.scfEk, and turns each result
 * row into a FaturaItem. Callers read FaturaListesi after checking that the returned string is
 * "ok"; any other return is a message to show.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace DiaClass
{
    public partial class DynamicCallSiteCache
    {
        public static string GetFatura(string turu,string firmano, string donemno, string tarih1, string tarih2)
        {
            // Clearing before the request means any non-"ok" return leaves the list empty rather
            // than holding rows from an earlier call.
            FaturaListesi.Clear();

            // firmano and donemno go in unquoted, as numbers, while the other values are quoted;
            // the tarih filters select tarih1 <= tarih < tarih2, so rows dated tarih2 are
            // excluded.
            string requestContent = "{'scf_fatura_listele' :{" +
                                       "'session_id': '" + Sabitler.session_id + "'," +
                                       "'firma_kodu': " + firmano + "," +
                                       "'donem_kodu': " + donemno + "," +
                                       "'filters':[" +
                            "{'field': 'turu', 'operator': '=', 'value': '" + turu + "'}," +
                            "{'field': 'tarih', 'operator': '>=', 'value': '" + tarih1 + "'}, " +
                            "{'field': 'iptal', 'operator': '=', 'value': '-'}, " +
                            "{'field': 'tarih', 'operator': '<', 'value': '" + tarih2 + "'}" +
                            "]," +
                                       "'params': { " +
                            "'selectedcolumns': ['_key','_key_scf_carikart','__carikartkodu', '__carifirma', 'net', 'toplammiktar', 'aciklama', 'aciklama1', 'aciklama2', 'aciklama3',  'stopaj', 'stopajyuzde', 'borsa', 'borsayuzde', 'bagkur', 'bagkuryuzde', 'ek3', 'ek3yuzde', 'ek1', 'ek1yuzde', 'komisyon', 'komisyonyuzde']}}}";

            JObject logContent = JObject.Parse(requestContent);
            logContent["scf_fatura_listele"]["session_id"] = "***";
            // Overwrites the same file in the application base directory on every call.
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "\\GetFatura.txt", logContent.ToString());
            dynamic response = Sabitler.sendMessageToServer(JObject.Parse(requestContent), Sabitler.scfEk);
            if (response == null) { return "Fatura getirilirken, bağlantı hatası oluştu."; }
            else
            {
                // The status code is compared as the string "200".
                if (response.code == "200")
                {
                    foreach (dynamic s in response.result)
                    {
                        FaturaItem fi = new FaturaItem();
                        // Each value is converted at runtime to the type of the matching
                        // FaturaItem member.
                        fi._key = s._key;
                        fi.CARIREF = s._key_scf_carikart;
                        fi.CARIKOD = s.__carikartkodu;
                        fi.UNVAN = s.__carifirma;
                        fi.NET = s.net;
                        fi.TOPLAMMIKTAR = s.toplammiktar;
                        fi.ACIKLAMA = s.aciklama;
                        fi.ACIKLAMA1 = s.aciklama1;
                        fi.ACIKLAMA2 = s.aciklama2;
                        fi.ACIKLAMA3 = s.aciklama3;
                        fi.stopaj = s.stopaj;
                        fi.stopajyuzde = s.stopajyuzde;
                        fi.borsa = s.borsa;
                        fi.borsayuzde = s.borsayuzde;
                        fi.bagkur = s.bagkur;
                        fi.bagkuryuzde = s.bagkuryuzde;
                        fi.ek3 = s.ek3;
                        fi.ek3yuzde = s.ek3yuzde;
                        fi.ek1 = s.ek1;
                        fi.ek1yuzde = s.ek1yuzde;
                        fi.komisyon = s.komisyon;
                        fi.komisyonyuzde = s.komisyonyuzde;

                        FaturaListesi.Add(fi);

                    }
                    // "ok" is also returned when the result holds no rows.
                    return "ok";
                }
                else
                {
                    // Code "406" gets its own message; every other non-200 code falls to the
                    // generic one.
                    if (response.code == "406")
                    {
                        return "Yeterli kontörünüz bulunmamaktadır. Code: " + response.code + " Message: " + response.msg;
                    }
                    else
                    {
                        return "Fatura getirilirken bir hata oluştu. Code: " + response.code + " Message: " + response.msg;
                    }
                }
            }
        }
    }
}
