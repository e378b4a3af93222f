/*
 * Drives BlissRegistrationInterface against a server that behaves like the stub: it refuses
 * licence requests, serves files from SERVER_FOLDER and appends referrals there. Records go to the
 * temp folder. save stores a known record, onDialog arms a timer that acts on the next window and
 * closes it, and click presses a window's accept button and logs its status label into texts,
 * whose order the dialog test checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BlissRegistration;
using Microsoft.Win32;
using Xunit;

// One class: corelogic is static, so the tests run one at a time
public class RegistrationTests
{
    BlissRegistrationInterface registration = new BlissRegistration.BlissRegistration();
    /// <summary>
    /// GetTempPath ends with a separator, so folder + upc + ".dat" names the same file that
    /// recordFile builds with Path.Combine.
    /// </summary>
    string folder = Path.GetTempPath(), server = Environment.GetEnvironmentVariable("SERVER_FOLDER");
    List<string> texts = new List<string>();

    void save(string upc)
    {
        registration.checkRegistration("Agent", upc, folder);
        // The details part keeps its inner '|', giving "5 users|portal".
        corelogic.saveRegistration("ID-7|KEY-7|5 users|portal");
    }

    // does action on the dialog that opens next, then closes it
    static void onDialog(Action<Form> action)
    {
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            // Stopping first makes the tick fire only once, on the window opened after onDialog is
            // armed.
            timer.Stop();
            action(Application.OpenForms[0]);
            Application.OpenForms[0].Close();
        };
        timer.Start();
    }

    void click(Form form)
    {
        form.AcceptButton.PerformClick();
        texts.Add(form.Controls["lblStatus"].Text);
    }

    [Fact]
    public void checkRegistrationAndPortalUsersAreRefusedAndTheSevenProgramsSet()
    {
        Assert.False(registration.checkRegistration("Agent", "AGADV", folder, "5 users"));
        Assert.Equal("", registration.getPortalUsers("all"));
        RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");
        // This counts every value of 11001 under the key, including any that were there before the
        // test.
        Assert.Equal(7, key.GetValueNames().Count(name => (int)key.GetValue(name) == 11001));
    }

    [Theory]
    [InlineData("AGADV")]
    [InlineData("GROSS")]
    public void savedRecordIsReadKeptWhenRefreshIsRefusedAndFormatted(string upc)
    {
        save(upc);
        registration.checkRegistration("Agent", upc, folder);
        Assert.Equal("ID-7", registration.getID());
        Assert.Equal("KEY-7", registration.getKey());
        // The "details" request is refused, so the saved details survive the refresh.
        Assert.Equal("5 users|portal", registration.refreshDetails());
        registration.deviceFormat();
        Assert.False(File.Exists(folder + upc + ".dat"));
        Assert.Equal("", registration.getID());
    }

    [Fact]
    public void checkUpdateDownloadsOnlyANewerVersion()
    {
        Directory.CreateDirectory(server + "/updates");
        File.WriteAllText(server + "/updates/UPDTS.exe", "setup");
        File.WriteAllText(server + "/updates/UPDTS.txt", "3.0.0");
        string setup = folder + "UPDTSsetup.exe";
        File.Delete(setup);
        save("UPDTS");
        registration.checkUpdate("3.0.0", "no-such-program", false);
        Assert.False(File.Exists(setup));
        // 3.0.0 is newer than 2.5.0, so the file is downloaded; the download comes before the
        // setup is started, so the file exists whatever starting it does.
        registration.checkUpdate("2.5.0", "no-such-program", false);
        Assert.Equal("setup", File.ReadAllText(setup));
    }

    [Fact]
    public void dialogsShowTheRecordAndAnswerTheirButtons()
    {
        save("AGADV");
        onDialog(form => texts.Add(form.Controls["lblInfo"].Text));
        registration.showInfo();
        onDialog(form =>
        {
            // The first click has an empty PIN and the second a refused one, so the window stays
            // open until onDialog closes it.
            click(form);
            form.Controls["txtPIN"].Text = "1234";
            click(form);
        });
        registration.showPIN();
        onDialog(form =>
        {
            form.Controls["txtName"].Text = "Ann Lee";
            click(form);
            form.Controls["txtContact"].Text = "ann@example.com";
            click(form);
        });
        registration.showReferral();
        Assert.Contains("ID-7", texts[0]);
        Assert.Equal(new[] { "Please enter the PIN.", "The PIN was not accepted.", "Please enter the name and contact.", "Thank you, the referral was sent." }, texts.Skip(1));
        // The stub URL-decodes the whole form body, so the data field appears as plain text.
        Assert.Contains("data=Ann Lee|ann@example.com", File.ReadAllText(server + "/referrals.txt"));
    }
}
