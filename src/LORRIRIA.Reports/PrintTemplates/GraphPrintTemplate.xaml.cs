/*
 * Code-behind for a graph print layout. When the data context becomes an MTReport and security is
 * enabled, it fills the signature lines from the report's signer, or shows a not-signed message.
 */
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Properties;
using LORRIRIA.Security;

namespace LORRIRIA.Reports.PrintTemplates
{
    public partial class GraphPrintTemplate : UserControl
    {
        public GraphPrintTemplate() {
            InitializeComponent();
        }

        private void GraphPrintTemplate_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            MTReport report = DataContext as MTReport;
            // If either check fails, both text blocks keep whatever the markup gave them.
            if (report != null && Secure.IsEnabled) { // secure
                Security.Signature signature = report.SignedUser;
                if (signature != null) {

                    // Picks the accepted or rejected wording, which is then filled with the
                    // signer's names, user name and sign time.
                    string temp = signature.ChangesAccepted ? LORRIRIA.Properties.Resources.ElectronicSignatureAcceptedText :
                            LORRIRIA.Properties.Resources.ElectronicSignatureRejectedText;

                    txtSig.Text = string.Format(temp, signature.FirstName, signature.LastName,
                        signature.UserName, signature.SignTime);
                    txtReason.Text = string.Format(LORRIRIA.Properties.Resources.ElectronicSignatureMeaningFormat, signature.Comment);
                }
                else {
                    txtSig.Text = LORRIRIA.Properties.Resources.ReportNotSigned;
                    // Collapsed also frees the reason line's layout space.
                    txtReason.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
