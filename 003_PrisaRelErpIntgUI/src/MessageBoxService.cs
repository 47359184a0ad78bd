/*
 * String extension methods that show a modal message box with the text, a fixed caption, and
 * buttons and an icon chosen per kind, returning the button the user pressed.
 */
using System.Windows.Forms;

namespace PrisaRel.ErpIntg.UI
{
    internal static class MessageBoxService
    {
        /// <summary>
        /// Being static, it can also be called as MessageBoxService.ShowError(text).
        /// </summary>
        public static DialogResult ShowError(this string message)
        {
            return MessageBox.Show(message, "Hata",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowInfo(this string message)
        {
            return MessageBox.Show(message, "Bilgi",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public static DialogResult ShowWarning(this string message)
        {
            return MessageBox.Show(message, "Uyarı",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Returns DialogResult.Yes or No, while AskOkCancel returns OK or Cancel, so callers
        /// compare against the matching pair.
        /// </summary>
        public static DialogResult AskYesNo(this string message)
        {
            return MessageBox.Show(message, "Onay",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
        public static DialogResult AskOkCancel(this string message)
        {
            return MessageBox.Show(message, "Onay",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
