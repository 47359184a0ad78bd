using Microsoft.Extensions.Configuration;
using PrisaRel.ErpIntg.Business;
using PrisaRel.ErpIntg.Business.Params;
using PrisaRel.ErpIntg.Business.Utils;

namespace PrisaRel.ErpIntg.UI
{
    /// <summary>
    /// The local gate before anything is loaded: the user name and password must match UserConfig's Username and its
    /// decrypted Password in appsettings.json beside the executable. A match closes the form with DialogResult.OK; closing
    /// it otherwise gives Cancel.
    /// </summary>
    public partial class frmLogin : Form
    {
        public frmLogin()
        {
            InitializeComponent();
        }

        private void btnGiris_Click(object sender, EventArgs e)
        {
            var userConfig = new ConfigurationBuilder()
                .AddJsonFile(Path.Combine(Program.AppDirectory, "appsettings.json"), optional: true)
                .Build()
                .GetSection("UserConfig").Get<UserConfigParams>();

            if (string.IsNullOrWhiteSpace(userConfig?.Username) || txtKullaniciAdi.Text != userConfig!.Username
                || txtSifre.Text != EncryptionDecryption.DecryptString(PrisaRelTransactionService.secretKey, userConfig.Password))
            {
                MessageBoxService.ShowError("Kullanıcı adı veya şifre hatalı!");
                txtSifre.Clear();
                txtSifre.Focus();
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
