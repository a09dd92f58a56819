using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AC6000.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowStartsWithSettingsAndControllerTable()
        {
            FormHost.Run(form =>
            {
                Assert.Equal("127.0.0.1", form.maskedTextIPAddress.Text);
                Assert.Equal(ConfigurationManager.AppSettings["username"], form.Find<MaskedTextBox>("maskedUsername").Text);
                Assert.Equal(9, form.m_local_reflash_list.Length);
                foreach (AC6000_Reflash.reflash_controller_entry entry in form.m_local_reflash_list)
                    Assert.StartsWith(":00000001FF", new StreamReader(entry.file_stream).ReadToEnd());
            });
        }
    }
}
