/*
 * Runs an external console program as a child process, drives it through its interactive prompt,
 * and returns what it printed. Each public method builds one command line and hands it to
 * ExeShell. ExeShell starts the process, waits for the first prompt, types the command, waits for
 * the next prompt, then types quit. Lines seen before the first prompt count as connection output
 * and lines after the command as command output. CheckVerificationStr reads ahead character by
 * character to tell a prompt from an ordinary line. DeviceReboot calls ExeShell repeatedly until
 * the device connects again.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic;
using System.Threading;

namespace HMD_VS1W_SettingApp
{
    internal static class LighthouseConsoleShell
    {
        /// <summary>
        /// Each value maps through cmdDic to the text typed at the prompt; None maps to an empty
        /// string, which DeviceReboot uses for its connect-only probes.
        /// </summary>
        private enum Command : int
        {
            None = 0,
            DeviceInfo,
            DownloadConfig,
            UploadConfig,
            DeviceReboot,
            Quit
        }

        public enum ShellResult : int
        {
            ConnectFailed = 0,
            ConnectSuccess
        }

        /// <summary>
        /// Advances only forward, one step per prompt seen: the first prompt leads to
        /// WaitInputData, or straight to WaitCloseProcess for a connect-only run, and the second
        /// leads to WaitCloseProcess.
        /// </summary>
        private enum ShellState : int
        {
            WaitConnectOutputData = 0,
            WaitInputData,
            WaitCloseProcess
        }

        /// <summary>
        /// shellResult stays ConnectFailed unless the exact success line appears before the first
        /// prompt; connectOut and cmdOut hold newline-terminated lines, and only ReadJson fills
        /// jsonOut.
        /// </summary>
        public struct ShellResultPack
        {
            public ShellResult shellResult;
            public string connectOut;
            public string cmdOut;
            public string jsonOut;
        }

        /// <summary>
        /// Compared ordinally against whole reconstructed lines, so a line differing in case or
        /// trailing spaces does not count as a connection.
        /// </summary>
        private static readonly string checkConnectSuccess = "Lighthouse VrController HID opened";
        /// <summary>
        /// Matched one character at a time from the start of a line; all four characters, including
        /// the trailing space, must arrive before the prompt counts as seen.
        /// </summary>
        private static readonly char[] inputReadyVerificationStr = "lh> ".ToCharArray();
        private const char checkCR = '\r';
        private const char checkLF = '\n';

        /// <summary>
        /// Milliseconds: reboot polling waits 5 s first, then 1 s after each failed probe, for at
        /// most 30 probes.
        /// </summary>
        private static readonly int rebootFirstWaitTime = 5000;
        private static readonly int rebootWaitTime = 1000;
        private static readonly int rebootRetryMax = 30;

        /// <summary>
        /// Minutes a single console run may last before the watchdog kills the process.
        /// </summary>
        private static readonly int processCancelMin = 1;

        private static readonly Dictionary<Command, string> cmdDic = new Dictionary<Command, string>{
            {Command.None,string.Empty },
            {Command.DeviceInfo,"deviceinfo" },
            {Command.DownloadConfig,"downloadconfig" },
            {Command.UploadConfig,"uploadconfig" },
            {Command.DeviceReboot,"reboot" },
            {Command.Quit, "quit" }
        };

        private static string GetCommand(Command cmd_type)
        {
            return cmdDic[cmd_type];
        }

        public static async Task<ShellResultPack> ReadJson(string lighthouseConsole)
        {
            // GetTempFileName creates an empty file, and both branches below delete it; the path
            // is quoted in the argument so spaces in it survive.
            var jsonTemp = Path.GetTempFileName();
            var jsonData = string.Empty;
            var cmdArg = GetCommand(Command.DownloadConfig) + " \"" + jsonTemp + "\"";
            var shellOut = await ExeShell(lighthouseConsole, cmdArg).ConfigureAwait(false);
            if (shellOut.shellResult == ShellResult.ConnectSuccess)
            {
                try
                {
                    // The file is read only after a connection was seen; a read failure is logged
                    // and leaves jsonOut empty instead of throwing.
                    jsonData = File.ReadAllText(jsonTemp);
                }
                catch (Exception ee)
                {
                    Console.WriteLine(ee.Message + "\r\n" + ee.StackTrace);
                }
                finally
                {
                    File.Delete(jsonTemp);
                }
            }
            else
            {
                File.Delete(jsonTemp);
            }
            shellOut.jsonOut = jsonData;
            return shellOut;
        }
        /// <summary>
        /// jsonFile is quoted but not checked here; shellResult reports only whether the connection
        /// succeeded, and cmdOut holds the console's reply to the upload.
        /// </summary>
        public static async Task<ShellResultPack> WriteJson(string lighthouseConsole, string jsonFile)
        {
            var cmdArg = GetCommand(Command.UploadConfig) + " \"" + jsonFile + "\"";
            return await ExeShell(lighthouseConsole, cmdArg).ConfigureAwait(false);
        }
        public static async Task<ShellResultPack> DeviceInfo(string lighthouseConsole)
        {
            var cmdArg = GetCommand(Command.DeviceInfo);
            return await ExeShell(lighthouseConsole, cmdArg).ConfigureAwait(false);
        }
        public static async Task<ShellResultPack> DeviceReboot(string lighthouseConsole)
        {
            var cmdArg = GetCommand(Command.DeviceReboot);
            var result = await ExeShell(lighthouseConsole, cmdArg).ConfigureAwait(false);
            if (result.shellResult == ShellResult.ConnectSuccess)
            {
                // The device drops off after the reboot command, so the first probe waits 5 s.
                // Each probe is a connect-only run; the worst case is 30 probes with 35 s of
                // delays, plus up to one minute of timeout per probe.
                await Task.Delay(rebootFirstWaitTime).ConfigureAwait(false);
                var rebootState = ShellResult.ConnectFailed;
                for (int retry = 0; retry < rebootRetryMax; retry++)
                {
                    var deviceInfo = await ExeShell(lighthouseConsole, GetCommand(Command.None), true).ConfigureAwait(false);
                    rebootState = deviceInfo.shellResult;
                    // The returned pack is the last probe's, so its outputs describe the
                    // reconnection, not the reboot command; if all 30 probes fail it reports
                    // ConnectFailed.
                    result = deviceInfo;
                    if (rebootState == ShellResult.ConnectSuccess)
                    {
                        break;
                    }
                    await Task.Delay(rebootWaitTime).ConfigureAwait(false);
                }
            }
            return result;
        }

        private static async Task<ShellResultPack> ExeShell(string lighthouseConsole, string cmdArg, bool isConnectOnly = false)
        {
            // Starts as ConnectFailed with empty strings, so a failed start or an exception still
            // returns a complete pack.
            var result = new ShellResultPack(){shellResult = ShellResult.ConnectFailed, connectOut = string.Empty, cmdOut = string.Empty, jsonOut = string.Empty};
            var connectOutputBuilder = new StringBuilder();
            var cmdOutputBuilder = new StringBuilder();
            try
            {
                var psi = new ProcessStartInfo()
                {
                    FileName = lighthouseConsole,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    CreateNoWindow = true,
                    ErrorDialog = false
                };
                using (var process = Process.Start(psi))
                using (var cancelToken = new CancellationTokenSource())
                {
                    var state = ShellState.WaitConnectOutputData;
                    TimeSpan timeout_cancel = TimeSpan.FromMinutes(processCancelMin);
                    using (var streamReader = process.StandardOutput)
                    using (var streamWriter = process.StandardInput)
                    {
                        // Runs the blocking read loop on a pool thread; it ends only when ReadLine
                        // reports end of stream, which follows quit or a kill by the watchdog.
                        var mainTask = new Task(() =>
                        {
                            while (true)
                            {
                                var checkStr = string.Empty;
                                // CheckVerificationStr may read further characters; anything it
                                // consumes without finding a prompt comes back in checkStr as the
                                // start of a line.
                                var checkChar = (char)streamReader.Read();
                                var isInputReady = CheckVerificationStr(ref checkStr, streamReader, 0, checkChar);
                                if (isInputReady)
                                {
                                    switch (state)
                                    {
                                        case ShellState.WaitConnectOutputData:
                                            // A connect-only run types quit and then the command,
                                            // which for a probe is an empty line, and goes
                                            // straight to closing, so cmdOut stays empty.
                                            if (isConnectOnly)
                                            {
                                                state = ShellState.WaitCloseProcess;
                                                streamWriter.WriteLine(GetCommand(Command.Quit));
                                            }
                                            else
                                            {
                                                state = ShellState.WaitInputData;
                                            }
                                            streamWriter.WriteLine(cmdArg);
                                            break;
                                        // A second prompt means the command has finished printing,
                                        // so quit is sent.
                                        case ShellState.WaitInputData:
                                            state = ShellState.WaitCloseProcess;
                                            streamWriter.WriteLine(GetCommand(Command.Quit));
                                            break;
                                        case ShellState.WaitCloseProcess:
                                            Console.WriteLine("Close Waitting...");
                                            break;
                                    }
                                }
                                else
                                {
                                    // An empty checkStr means only line breaks were consumed, so
                                    // there is no line to read.
                                    if (!string.IsNullOrEmpty(checkStr))
                                    {
                                        var lineStr = streamReader.ReadLine();
                                        if(lineStr == null)
                                        {
                                            // Cancelling releases the watchdog so it does not kill
                                            // an exited process, and lets WhenAll complete.
                                            cancelToken.Cancel();
                                            break;
                                        }
                                        // For output "lhX ok\r\n", checkStr holds "lhX" and
                                        // ReadLine returns " ok", rebuilding the full line "lhX
                                        // ok".
                                        var outputStr = checkStr + lineStr;
                                        switch (state)
                                        {
                                            case ShellState.WaitConnectOutputData:
                                                connectOutputBuilder.AppendLine(outputStr);
                                                if (string.Equals(checkConnectSuccess, outputStr, StringComparison.Ordinal))
                                                {
                                                    result.shellResult = ShellResult.ConnectSuccess;
                                                }
                                                break;
                                            case ShellState.WaitInputData:
                                                cmdOutputBuilder.AppendLine(outputStr);
                                                break;
                                        }
                                    }
                                }
                            }
                        });
                        var cancelTask = new Task(() =>
                        {
                            // WaitOne returns false only when a minute passes without
                            // cancellation; killing the process closes its output, so the read
                            // loop then sees end of stream and exits.
                            if (!cancelToken.Token.WaitHandle.WaitOne((int)timeout_cancel.TotalMilliseconds))
                            {
                                process.Kill();
                                Console.WriteLine("Process Timeout " + DateTimeOffset.Now);
                            }
                        });
                        mainTask.Start();
                        cancelTask.Start();

                        await Task.WhenAll(new[] { mainTask, cancelTask }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ee)
            {
                // Start failures and read errors are logged, and the pack is still returned with
                // whatever output was gathered, because the finally block copies both builders.
                Console.WriteLine(ee.Message + "\r\n" + ee.StackTrace);
            }
            finally
            {
                result.connectOut = connectOutputBuilder.ToString();
                result.cmdOut = cmdOutputBuilder.ToString();
            }
            return result;
        }
        /// <summary>
        /// Matches the prompt from checkIndex onward, recursing once per matched character, and
        /// returns true only when every character matched. On a mismatch it returns false with the
        /// consumed characters, including the mismatching one, in checkStr. For example, "lh&gt; "
        /// returns true, while "lha" leaves checkStr as "lha".
        /// </summary>
        private static bool CheckVerificationStr(ref string checkStr, StreamReader streamReader, int checkIndex, char checkChar)
        {
            // 文字列終了判定
            if (checkChar == -1)
            {
                return false;
            }

            // \r（CR）検出
            if (checkCR == checkChar)
            {
                checkChar = (char)streamReader.Read();
                // 文字列終了判定
                if (checkChar == -1)
                {
                    return false;
                }

                // \n（LF）でかつ検索位置が先頭の場合、空の文字列とする
                if (checkLF == checkChar)
                {
                    // A CR LF at the start of a line is a blank line, so matching restarts at
                    // index 0 with the following character and checkStr stays empty.
                    if (checkIndex == 0)
                    {
                        checkStr = string.Empty;
                        checkChar = (char)streamReader.Read();
                        return CheckVerificationStr(ref checkStr, streamReader, 0, checkChar);
                    }
                }
                else
                {
                    // \r（CR）に続く文字は通常文字として扱う
                    checkStr += checkChar;
                }
                // When a CR is followed by any other character, the CR is dropped and that
                // character is kept as the start of the line.
                return false;
            }

            // \n（LF）単体は無視する
            if (checkLF == checkChar)
            {
                // A lone LF adds nothing, so with an empty checkStr the caller reads no line.
                return false;
            }

            // 検索文字列と一致するならば次の文字へ
            if (inputReadyVerificationStr[checkIndex] == checkChar)
            {
                // Until the last prompt character, each match is recorded and the next character
                // is read to continue matching.
                if (checkIndex < (inputReadyVerificationStr.Length - 1))
                {
                    checkStr += checkChar;
                    checkChar = (char)streamReader.Read();
                    return CheckVerificationStr(ref checkStr, streamReader, ++checkIndex, checkChar);
                }
                return true;
            }

            // 不一致かつ入力があるならば文字としてリセット
            checkStr += checkChar;
            return false;
        }
    }
}
