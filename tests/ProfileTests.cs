/*
 * Drives MainForm the way a user would to check profile handling. It covers listing saved profiles
 * at start, adding, editing and deleting them, and how the fields follow the automatic IP and DNS
 * boxes. It also covers save failure, the About and Exit menu items, address validation and when
 * the config file is read again. Each test opens the form on a fresh config path, so one test's
 * profiles are never seen by another. The box titles returned by Ui.Answer show whether input was
 * refused ("提示") or a save failed ("错误").
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IPHelper.Tests
{
    public class ProfileTests
    {
        private static string[] Names(ListBox list)
        {
            // Items are turned into strings so the list compares by the names it displays.
            return list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        [Fact]
        public void Start_ListsProfilesShowsFirstAndFillsCards_NoFileGivesEmptyList()
        {
            MainForm form = Ui.Open(Ui.Saved(Ui.Profile("办公室", false), Ui.Profile("家", true)));
            ListBox list = Ui.Get<ListBox>(form, "lbConfigList");
            ComboBox cards = Ui.Get<ComboBox>(form, "cbNetworkCard");
            Assert.Equal(new[] { "办公室", "家" }, Names(list));
            Assert.Equal("办公室", Ui.Get<TextBox>(form, "txtName").Text);
            // The card list is filled from the interfaces that have an IPv4 address, so it expects
            // the loopback interface "lo" to be there.
            Assert.Contains("lo", cards.Items.Cast<string>());
            cards.SelectedItem = "lo";
            // Selecting a card sets the combo box's tooltip to the card name.
            Assert.Equal("lo", Ui.Get<ToolTip>(form, "toolTip").GetToolTip(cards));
            form.Close();

            // A path with no file behind it gives an empty profile list, but the cards are still
            // listed.
            form = Ui.Open(Ui.NewConfigPath());
            Assert.Empty(Ui.Get<ListBox>(form, "lbConfigList").Items);
            Assert.NotEmpty(Ui.Get<ComboBox>(form, "cbNetworkCard").Items);
            form.Close();
        }

        [Fact]
        public void Add_SavesNewProfileThatIsThereAfterRestart_BadInputSavesNothing()
        {
            string path = Ui.NewConfigPath();
            MainForm form = Ui.Open(path);
            // After btnAdd, btnConfigManage saves the fields as a new profile instead of replacing
            // the selected one.
            Ui.Get<Button>(form, "btnAdd").PerformClick();
            Ui.Get<TextBox>(form, "txtName").Text = "新配置";
            Ui.Get<TextBox>(form, "txtIPAddress1").Text = "192.168.0.2";
            Ui.Get<TextBox>(form, "txtSubnet1").Text = "255.255.255.0";
            // Null means no message box appeared, so the save went through.
            Assert.Null(Ui.Answer(DialogResult.OK, Ui.Get<Button>(form, "btnConfigManage").PerformClick));
            form.Close();

            // Reopening on the same path shows that the profile was read back from the file, with
            // its fields filled in.
            form = Ui.Open(path);
            Assert.Equal(new[] { "新配置" }, Names(Ui.Get<ListBox>(form, "lbConfigList")));
            Assert.Equal("192.168.0.2", Ui.Get<TextBox>(form, "txtIPAddress1").Text);

            Ui.Get<Button>(form, "btnAdd").PerformClick();
            Ui.Get<TextBox>(form, "txtName").Text = "错误";
            // 300 is above 255, so the address is refused with a prompt.
            Ui.Get<TextBox>(form, "txtIPAddress1").Text = "300.1.1.1";
            Assert.Equal("提示", Ui.Answer(DialogResult.OK, Ui.Get<Button>(form, "btnConfigManage").PerformClick));
            // An empty name is refused even when the address is valid.
            Ui.Get<TextBox>(form, "txtName").Text = "";
            Ui.Get<TextBox>(form, "txtIPAddress1").Text = "192.168.0.3";
            Assert.Equal("提示", Ui.Answer(DialogResult.OK, Ui.Get<Button>(form, "btnConfigManage").PerformClick));
            // The file still holds only the first profile, so neither refused attempt was written.
            Assert.Equal(new[] { "新配置" }, IPConfigs.GetConfig().Select(i => i.Name));
            form.Close();
        }

        [Fact]
        public void Edit_ReplacesSelectedProfileInPlace()
        {
            MainForm form = Ui.Open(Ui.Saved(Ui.Profile("办公室", false), Ui.Profile("家", false)));
            ListBox list = Ui.Get<ListBox>(form, "lbConfigList");
            // Selecting the second entry makes the save below replace it at index 1 rather than
            // add a new one.
            list.SelectedIndex = 1;
            Ui.Get<TextBox>(form, "txtName").Text = "家2";
            Ui.Get<TextBox>(form, "txtGateway2").Text = "10.0.0.1";
            Assert.Null(Ui.Answer(DialogResult.OK, Ui.Get<Button>(form, "btnConfigManage").PerformClick));

            Assert.Equal(new[] { "办公室", "家2" }, Names(list));
            IPConfigInfo[] saved = IPConfigs.GetConfig();
            Assert.Equal(new[] { "办公室", "家2" }, saved.Select(i => i.Name));
            // Checking Gateway2 proves that the edited fields were stored, not just the new name.
            Assert.Equal("10.0.0.1", saved[1].Gateway2);
            form.Close();
        }

        [Fact]
        public void Select_FillsFields_AutoIPDisablesAddressesAndAllowsAutoDNS_UntickForcesManualDNS()
        {
            MainForm form = Ui.Open(Ui.Saved(Ui.Profile("办公室", false), Ui.Profile("家", true)));
            // Profile "家" has both AutoIP and AutoDNS set to true.
            Ui.Get<ListBox>(form, "lbConfigList").SelectedIndex = 1;
            CheckBox autoIP = Ui.Get<CheckBox>(form, "chkAutoIP");
            CheckBox autoDNS = Ui.Get<CheckBox>(form, "chkAutoDNS");
            Assert.Equal("家", Ui.Get<TextBox>(form, "txtName").Text);
            // With automatic IP, the address boxes are disabled, and automatic DNS is offered and
            // ticked, which disables the DNS boxes.
            Assert.False(Ui.Get<TextBox>(form, "txtIPAddress1").Enabled);
            Assert.True(autoDNS.Enabled && autoDNS.Checked);
            Assert.False(Ui.Get<TextBox>(form, "txtDNS1").Enabled);

            // Unticking automatic IP forces manual DNS: the DNS box is unticked and disabled, and
            // the DNS fields become editable.
            autoIP.Checked = false;
            Assert.True(Ui.Get<TextBox>(form, "txtIPAddress1").Enabled);
            Assert.False(autoDNS.Enabled || autoDNS.Checked);
            Assert.True(Ui.Get<TextBox>(form, "txtDNS1").Enabled);
            form.Close();
        }

        [Fact]
        public void Delete_YesRemovesFromListAndFile_NoKeeps()
        {
            MainForm form = Ui.Open(Ui.Saved(Ui.Profile("办公室", false), Ui.Profile("家", true)));
            ListBox list = Ui.Get<ListBox>(form, "lbConfigList");
            Button del = Ui.Get<Button>(form, "btnDel");

            // The "提示" title shows that a confirmation was asked; answering No keeps both entries.
            Assert.Equal("提示", Ui.Answer(DialogResult.No, del.PerformClick));
            Assert.Equal(2, list.Items.Count);

            // Yes removes the selected entry, which is the first one shown at start, from both the
            // list and the file.
            Ui.Answer(DialogResult.Yes, del.PerformClick);
            Assert.Equal(new[] { "家" }, Names(list));
            Assert.Equal(new[] { "家" }, IPConfigs.GetConfig().Select(i => i.Name));
            form.Close();
        }

        [Fact]
        public void SystemMenu_AboutOpensAndItsButtonCloses_ExitCloses()
        {
            MainForm form = Ui.Open(Ui.NewConfigPath());
            Ui.Get<ToolStripMenuItem>(form, "menuAbout").PerformClick();
            // Single fails if the About form was not opened, or was opened more than once.
            frmAbout about = Application.OpenForms.OfType<frmAbout>().Single();
            Ui.Get<Button>(about, "btnOK").PerformClick();
            Assert.Empty(Application.OpenForms.OfType<frmAbout>());

            Ui.Get<ToolStripMenuItem>(form, "menuExit").PerformClick();
            // Exit closes the main form, which leaves it disposed.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void FailedSave_ShowsError()
        {
            // The new path puts the file under a directory that does not exist, so creating it
            // fails and the form reports "错误".
            MainForm form = Ui.Open(Path.Combine(Ui.NewConfigPath(), "IPList.Config"));
            Ui.Get<TextBox>(form, "txtName").Text = "办公室";
            Assert.Equal("错误", Ui.Answer(DialogResult.OK, Ui.Get<Button>(form, "btnConfigManage").PerformClick));
            form.Close();
        }

        [Theory]
        [InlineData("", true)]
        [InlineData("255.255.255.0", true)]
        [InlineData("256.1.1.1", false)]
        [InlineData("192.168.1", false)]
        public void IsIP_AcceptsEmptyAndDottedQuadsUpTo255(string ip, bool valid)
        {
            Assert.Equal(valid, MainForm.IsIP(ip));
        }

        [Fact]
        public void LoadConfig_ReadsFileAgainOnlyWhenItChanged()
        {
            // Saved also points IPConfigFileManager at the new file, so GetConfig reads that file.
            string path = Ui.Saved(Ui.Profile("办公室", false));
            IPConfigInfo[] first = IPConfigs.GetConfig();
            // Getting the same instance back shows that the unchanged file was not read again.
            Assert.Same(first, IPConfigs.GetConfig());

            File.WriteAllText(path, File.ReadAllText(path).Replace("办公室", "家"));
            // Moving the write time forward makes sure the change is seen, even if the rewrite
            // would get the same timestamp as before.
            File.SetLastWriteTime(path, DateTime.Now.AddMinutes(1));
            Assert.Equal("家", IPConfigs.GetConfig()[0].Name);
        }
    }
}
