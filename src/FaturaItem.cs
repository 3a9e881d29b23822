namespace DiaClass
{
    /// <summary>One invoice row of scf_fatura_listele, each value as the service's text.</summary>
    public class FaturaItem
    {
        public string _key, CARIREF, CARIKOD, UNVAN, NET, TOPLAMMIKTAR, ACIKLAMA, ACIKLAMA1, ACIKLAMA2, ACIKLAMA3;
        public string stopaj, stopajyuzde, borsa, borsayuzde, bagkur, bagkuryuzde, ek3, ek3yuzde, ek1, ek1yuzde, komisyon, komisyonyuzde;
    }
}
