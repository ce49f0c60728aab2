/*
 * Checks applying a profile to an adapter, both through MainForm's apply button and by calling
 * WMIHandler.ApplyConfig directly. Console output is captured for each test, because every WMI
 * method call prints one line naming the adapter, the method and its arguments. The expected text
 * therefore fixes both the order of the calls and their values.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IPHelper.Tests
{
    public class ApplyTests : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();

        public ApplyTests()
        {
            // xUnit builds a new instance for each test, so swapping Console.Out here and
            // restoring it in Dispose keeps each test's captured lines separate.
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        [Fact]
        public void Apply_StaticProfileSetsBothAddressSetsGatewaysAndDNS_ChecksStopBadInput()
        {
            MainForm form = Ui.Open(Ui.Saved(Ui.Profile("办公室", false)));
            Ui.Get<ComboBox>(form, "cbNetworkCard").SelectedItem = "lo";
            Button apply = Ui.Get<Button>(form, "btnApply");
            Assert.Null(Ui.Answer(DialogResult.OK, delegate
            {
                apply.PerformClick();
                // Waits until the button is enabled again before reading the output, which the
                // test takes to mean the apply has finished.
                Ui.WaitFor(() => apply.Enabled);
            }));
            Assert.StartsWith("设置成功", Ui.Get<ToolStripStatusLabel>(form, "tstState").Text);
            Assert.Equal("lo: EnableStatic([192.168.1.10, 10.0.0.5], [255.255.255.0, 255.0.0.0])\n"
                + "lo: SetGateways([192.168.1.1])\nlo: SetDNSServerSearchOrder([8.8.8.8, 8.8.4.4])\n",
                output.ToString().Replace("\r", ""));

            // A second address with its mask blanked is refused with a "提示" box.
            Ui.Get<TextBox>(form, "txtSubnet2").Text = "";
            Assert.Equal("提示", Ui.Answer(DialogResult.OK, apply.PerformClick));
            Ui.Get<TextBox>(form, "txtSubnet2").Text = "255.0.0.0";
            // A DNS2 equal to DNS1 is refused as well, and the button stays usable afterwards.
            Ui.Get<TextBox>(form, "txtDNS2").Text = "8.8.8.8";
            Assert.Equal("提示", Ui.Answer(DialogResult.OK, apply.PerformClick));
            Assert.True(apply.Enabled);
            form.Close();
        }

        [Fact]
        public void ApplyConfig_AutomaticProfileEnablesDHCPAndClearsDNS_UnknownCardFails()
        {
            WMIHandler.ApplyConfig(Ui.Profile("家", true), "lo");
            Assert.Equal("lo: EnableDHCP()\nlo: SetDNSServerSearchOrder(null)\n", output.ToString().Replace("\r", ""));

            // An unknown card throws rather than changing any adapter.
            Assert.ThrowsAny<Exception>(() => WMIHandler.ApplyConfig(Ui.Profile("家", true), "no-such-card"));
        }
    }
}
