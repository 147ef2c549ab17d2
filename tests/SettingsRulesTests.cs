/*
 * The rules and error paths that the settings program's jobs rest on: the console output and config
 * parsers, SerialCommand's range and reply checks, and the console prompt reading.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using HMD_VS1W_SettingApp;
using Xunit;

namespace Tests
{
    public class SettingsRulesTests
    {
        private const string Config = "{\n   \"device_class\": \"hmd\",\n   \"manufacturer\": \"EXAMPLEVENDOR\",\n"
            + "   \"model_number\": \"HMD-VS1W\",\n   \"physical_aspect_x_over_y\": 1.5\n}\n";

        [Fact]
        public async Task DeviceInfoIsParsedOnlyFromAWellFormedLine()
        {
            // The output opens with a prompt line before the DEVICEINFO line, so the parser has to
            // find that line rather than read the first one; device_class=controller maps to
            // CONTROLLER and the serial is taken from serial=.
            var info = new CheckDeviceInfo("lh> \nDEVICEINFO serial=LHR-0A1B2C3D device_class=controller\n");
            Assert.True(await info.ExecuteCheckData());
            Assert.Equal(CheckDeviceInfo.DeviceClass.CONTROLLER, info.GetDeviceClassName());
            Assert.Equal("LHR-0A1B2C3D", info.GetDeviceSerial());

            // A JSON parse error from the console makes the check fail, but the serial is still
            // picked out of the error message.
            var broken = new CheckDeviceInfo("Error parsing device json for serial LHR-0A1B2C3D: line 3\n");
            Assert.False(await broken.ExecuteCheckData());
            Assert.Equal("LHR-0A1B2C3D", broken.GetDeviceSerial());

            // Lowercase hex in the serial fails the check and leaves the serial empty, so the
            // accepted serial form is uppercase only.
            var lowercase = new CheckDeviceInfo("DEVICEINFO serial=LHR-0a1b2c3d device_class=hmd\n");
            Assert.False(await lowercase.ExecuteCheckData());
            Assert.Equal("", lowercase.GetDeviceSerial());
        }

        [Fact]
        public async Task TargetCheckNeedsBothNamesAndTellsOtherVendors()
        {
            // Config has the expected manufacturer and model_number values, so both getters report
            // the TARGET_ members.
            var target = new CheckJsonDataTargetHMD(Config);
            Assert.True(await target.ExecuteCheckData());
            Assert.Equal(CheckJsonDataTargetHMD.Manufacturer.TARGET_ALDEVIK, target.GetManufacturerType());
            Assert.Equal(CheckJsonDataTargetHMD.Model.TARGET_HMD, target.GetModelType());

            // Unknown names still parse successfully and are classified as OTHER_;
            // GetManufacturerName keeps the JSON quotes around the value.
            var other = new CheckJsonDataTargetHMD(Config.Replace("EXAMPLEVENDOR", "ACME").Replace("HMD-VS1W", "X1"));
            Assert.True(await other.ExecuteCheckData());
            Assert.Equal(CheckJsonDataTargetHMD.Manufacturer.OTHER_VENDOR, other.GetManufacturerType());
            Assert.Equal("\"ACME\"", other.GetManufacturerName());
            Assert.Equal(CheckJsonDataTargetHMD.Model.OTHER_MODEL, other.GetModelType());

            // Renaming the model_number key fails the whole check, and the manufacturer type stays
            // UNKNOWN even though the manufacturer line is intact.
            var noModel = new CheckJsonDataTargetHMD(Config.Replace("model_number", "model"));
            Assert.False(await noModel.ExecuteCheckData());
            Assert.Equal(CheckJsonDataTargetHMD.Manufacturer.UNKNOWN, noModel.GetManufacturerType());
        }

        [Fact]
        public async Task DeviceClassIsSwappedLineByLine()
        {
            // The rewrite may emit CRLF line endings, so they are normalised before comparing;
            // equality with Config proves that only the quoted device class value changed and
            // every other line was kept verbatim.
            var toController = new ChangeJsonData(Config);
            Assert.True(await toController.ExecuteChangeDataDeviceClass());
            Assert.Equal(Config.Replace("\"hmd\"", "\"controller\""), toController.GetChangeJsonData().Replace("\r\n", "\n"));

            // Feeding the rewritten text back in flips the class again, so
            // ExecuteChangeDataDeviceClass toggles between the two classes.
            var toHmd = new ChangeJsonData(toController.GetChangeJsonData());
            Assert.True(await toHmd.ExecuteChangeDataDeviceClass());
            Assert.Equal(ChangeJsonData.DeviceClass.HMD, toHmd.GetChangeDeviceClass());

            // Without a device_class key there is nothing to toggle, and the call reports false.
            var noClass = new ChangeJsonData(Config.Replace("device_class", "class"));
            Assert.False(await noClass.ExecuteChangeDataDeviceClass());
        }

        [Fact]
        public async Task FixedParametersRewriteVendorModelAndAspect()
        {
            // Empty manufacturer and model values are filled with the ones Config holds, and the
            // aspect value 1.5 is replaced by the literal 1.777777777777778.
            var change = new ChangeJsonData(Config.Replace("EXAMPLEVENDOR", "").Replace("HMD-VS1W", ""));
            Assert.True(await change.ExecuteChangeDataFixedParamter());
            Assert.Equal(Config.Replace("1.5", "1.777777777777778"), change.GetChangeJsonData().Replace("\r\n", "\n"));
        }

        [Fact]
        public async Task AnUploadIsRejectedOnlyByTheConsolesParseWarning()
        {
            // CheckWrittenJsonResult is private and static, so it is reached through reflection;
            // the returned object is cast back to Task<bool>.
            Task<bool> Check(string output) => (Task<bool>)Private.CallStatic(typeof(HmdJsonDeviceClassReWrite), "CheckWrittenJsonResult", output);
            // The parse warning decides the result even though the same output also reports that
            // the config was written.
            Assert.False(await Check("WARNING!  Error parsing config JSON: /tmp/a.json: 3: bad\nWrote new config\n"));
            Assert.True(await Check("Wrote new config\n"));
        }

        [Fact]
        public async Task ConsoleUploadOutputCarriesTheParseWarning()
        {
            using (var stands = new StandIns())
            {
                string broken = Path.Combine(stands.Scratch, "broken.json");
                // Content that is not JSON still reaches the console, so the shell reports
                // ConnectSuccess and only the output check rejects it; connection and content are
                // judged separately.
                File.WriteAllText(broken, "ZZZ{");
                var upload = await LighthouseConsoleShell.WriteJson(stands.Console, broken);
                Assert.Equal(LighthouseConsoleShell.ShellResult.ConnectSuccess, upload.shellResult);
                Assert.False(await (Task<bool>)Private.CallStatic(typeof(HmdJsonDeviceClassReWrite), "CheckWrittenJsonResult", upload.cmdOut));
            }
        }

        [Fact]
        public async Task ConsoleShellReadsTheCommandOutputBetweenPrompts()
        {
            using (var stands = new StandIns())
            {
                // cmdOut holds only the text between prompts, which trims to the single DEVICEINFO
                // line.
                var info = await LighthouseConsoleShell.DeviceInfo(stands.Console);
                Assert.Equal(LighthouseConsoleShell.ShellResult.ConnectSuccess, info.shellResult);
                Assert.Equal("DEVICEINFO serial=LHR-1A2B3C4D device_class=hmd", info.cmdOut.Trim());

                File.WriteAllText(Path.Combine(stands.ConsoleDir, "disconnected"), "");
                var offline = await LighthouseConsoleShell.DeviceInfo(stands.Console);
                Assert.Equal(LighthouseConsoleShell.ShellResult.ConnectFailed, offline.shellResult);
            }
        }

        [Fact]
        public async Task ARebootWhoseDeviceNeverReconnectsEndsAsFailed()
        {
            using (var stands = new StandIns())
            {
                // The reboot is started without awaiting it. After 2.5 s the device is marked
                // disconnected, so it never comes back. WhenAny with a 120 s delay checks that the
                // reboot task ends by itself instead of waiting forever.
                var reboot = LighthouseConsoleShell.DeviceReboot(stands.Console);
                await Task.Delay(2500);
                File.WriteAllText(Path.Combine(stands.ConsoleDir, "disconnected"), "");
                Assert.Same(reboot, await Task.WhenAny(reboot, Task.Delay(TimeSpan.FromSeconds(120))));
                Assert.Equal(LighthouseConsoleShell.ShellResult.ConnectFailed, (await reboot).shellResult);
            }
        }

        /// <summary>
        /// Cases traced: "\r\nlh&gt; " skips both line breaks and finds the prompt, leaving
        /// "lh&gt;"; "lh&gt;x" is not a prompt; "\rX" drops the CR and stops at X.
        /// </summary>
        [Theory]
        [InlineData("\r\nlh> ", true, "lh>")]
        [InlineData("lh>x", false, "lh>x")]
        [InlineData("\rX", false, "X")]
        public void PromptIsFoundAfterEmptyLinesOnly(string output, bool ready, string rest)
        {
            using (var reader = new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(output))))
            {
                // The first character is read before the call and passed in. args[0] is passed by
                // reference: reflection copies the updated value back into the array, which is why
                // it is read afterwards.
                object[] args = { "", reader, 0, (char)reader.Read() };
                Assert.Equal(ready, Private.CallStatic(typeof(LighthouseConsoleShell), "CheckVerificationStr", args));
                Assert.Equal(rest, args[0]);
            }
        }

        [Fact]
        public void SerialCommandRefusesOutOfRangeValuesBeforeSending()
        {
            // The command is never opened, so each throw shows that the range check runs before
            // any port access.
            var command = new SerialCommand();
            // In order: preset slot 0, a first value of 101, a name containing a space, and a
            // nine-character name are all rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => command.WritePreset(0, new Preset(1, 1, "Zero")));
            Assert.Throws<ArgumentOutOfRangeException>(() => command.WritePreset(1, new Preset(101, 1, "Hot")));
            Assert.Throws<ArgumentOutOfRangeException>(() => command.WritePreset(1, new Preset(1, 1, "My set")));
            Assert.Throws<ArgumentOutOfRangeException>(() => command.WritePreset(1, new Preset(1, 1, "NineChars")));
            Assert.Throws<ArgumentOutOfRangeException>(() => command.WriteBrightness(Side.Left, -1));
            Assert.Throws<ArgumentOutOfRangeException>(() => command.WriteCurrentPresetNumber(5));
            Assert.Throws<ArgumentOutOfRangeException>(() => command.ReadPreset(5));
        }

        [Fact]
        public void SerialCommandChecksTheDevicesReplies()
        {
            string state = "{\"fr\": \"50Hz\", \"cnt\": 4999999, \"tm\": 216000000, \"pr\": 9}";
            using (var stands = new StandIns().WithHeadset("COM8", state))
            {
                var command = new SerialCommand();
                command.Open("COM8");
                try
                {
                    Assert.Equal(int.MaxValue, command.ReadLaunchCount());
                    Assert.Equal(TimeSpan.MaxValue, command.ReadLightingTime());
                    Assert.Throws<InvalidDataException>(() => command.ReadFrameRate());
                    Assert.Throws<InvalidDataException>(() => command.ReadCurrentPresetNumber());
                    command.WriteDirectMode(true);
                    Assert.True(command.ReadDirectMode());
                    Assert.Equal(new Preset(20, 20, "Dark"), command.ReadPreset(1));
                }
                finally
                {
                    // Closing in finally releases the port even when an assertion fails, before
                    // Dispose kills socat.
                    command.Close();
                }
            }
        }
    }
}
