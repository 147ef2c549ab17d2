/*
 * Shows the important notice on the software, a text taken from the resources, in a window of its
 * own laid out as the licence window.
 */
namespace HMD_VS1W_SettingApp
{
    public class Important_Notice_on_Software : SoftwareLicenseAgreement
    {
        public Important_Notice_on_Software() : base(Properties.Resources.IMPORTANT_NOTICE, Properties.Resources.IMPORTANT_NOTICE_TEXT)
        {
        }
    }
}
