namespace PrisaRel.ErpIntg.Business.Params
{
    /// <summary>
    /// The "UserConfig" section of appsettings.json. Password is stored encrypted
    /// (Utils.EncryptionDecryption) and is decrypted in place when the services start.
    /// </summary>
    public class UserConfigParams
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string API_URL { get; set; }
        public string ClientId { get; set; }
        public string Ip { get; set; }
        public int CompanyID { get; set; }
        public int CPeriodID { get; set; }
        public string GalvaTiaCon { get; set; }
        public string PrisaRelCon { get; set; }
    }
}
