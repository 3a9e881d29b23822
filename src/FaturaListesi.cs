/*
 * Holds the one static invoice list that GetFatura refills and callers read.
 */
using System.Collections.Generic;

namespace DiaClass
{
    public partial class DynamicCallSiteCache
    {
        public static List<FaturaItem> FaturaListesi = new List<FaturaItem>();
    }
}
