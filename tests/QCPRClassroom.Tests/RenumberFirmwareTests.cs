using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PhoneHost;
using QCPRClassroom.Resolvers;
using QCPRClassroom.ViewModels;
using Xunit;

namespace QCPRClassroom.Tests
{
    /// <summary>
    /// Renumbering a manikin and updating its firmware over the stand-in phone's radio: the app finds the manikin,
    /// connects over GATT, writes its new number or sends it the firmware, and the manikin advertises the result.
    /// </summary>
    [Collection("Phone")]
    public class RenumberFirmwareTests
    {
        [Fact]
        public void DuplicateNumberOnTheGridLeadsToRenumberingTheManikinClosest()
        {
            var phone = StartOnMainPage();
            phone.Send("manikin 03 cpr 100 50");
            phone.Send("manikin 05 rssi -40");
            phone.Send("manikin 05 name 03");
            Until(phone, s => s.Contains("\uF071"));
            var screen = phone.Send("tap DuplicateNameIndicator");
            Assert.Contains("Manikins with the same number", screen);
            phone.Send("tap Yes");
            phone.Send("tap OK, got it");
            phone.Send("tap Connect");
            screen = Until(phone, s => s.Contains("Current number: 03"));
            Assert.Contains("Keep current number", screen);
            screen = phone.Send("tap 3");
            Assert.Matches(@"\s4\s+\[3\] \S*\s+\[4\] Save", screen);
            Assert.Contains("Manikin 4", phone.Send("tap Save"));
            // The close manikin took the new number; the one doing CPR further away kept its own.
            Assert.Equal(new[] { "03:-60", "04:-40" }, phone.Radio.Manikins.Select(m => m.Name + ":" + m.Rssi).OrderBy(n => n));
            phone.Send("back");
            phone.Send("manikin 04 cpr 110 55");
            Until(phone, s => Regex.IsMatch(s, @"LiveCell/\w+/compressions.png\s+04\s") && !s.Contains("\uF071"), 20);
            phone.Stop();
        }

        [Fact]
        public void RenumberingWaitsForOneCloseManikinKeepsTheNumberIn1To84AndReportsAFailedWrite()
        {
            var phone = StartOnboardingAt("OnboardingRenameManikinPage");
            phone.Send("manikin 83 on");
            phone.Send("manikin 84 on");
            phone.Send("tap OK, got it");
            phone.Send("tap Connect");
            // Two equally close manikins: the scan goes on and chooses neither.
            Assert.DoesNotContain("Current number", phone.Send("wait 5"));
            phone.Send("manikin 84 rssi -45");
            Until(phone, s => s.Contains("Current number: 84"));
            var screen = phone.Send("tap 2");
            Assert.Matches(@"\s84\s+\[2\] \S*\s+\[3\] Keep current number", screen);
            screen = phone.Send("tap 1");
            Assert.Matches(@"\s83\s+\[2\] \S*\s+\[3\] Save", screen);
            phone.Send("manikin 84 off");
            screen = phone.Send("tap Save");
            Assert.Contains("Renumbering failed", screen);
            Assert.Equal(new[] { "83", "84" }, phone.Radio.Manikins.Select(m => m.Name));
            phone.Stop();
        }

        [Fact]
        public void ManikinWhoseNameIsNoNumberIsRenumberedFromThePicker()
        {
            var phone = StartOnboardingAt("OnboardingRenameManikinPage");
            phone.Send("manikin 84 on");
            phone.Send("manikin 84 name LA");
            phone.Send("tap OK, got it");
            phone.Send("tap Connect");
            Until(phone, s => s.Contains("Current number: LA"));
            phone.Send("tap 2");
            Assert.Contains("Manikin 1", phone.Send("tap Save"));
            Assert.Equal(new[] { "01" }, phone.Radio.Manikins.Select(m => m.Name));
            phone.Stop();
        }

        [Fact]
        public void OutdatedFirmwareToastLeadsToAnUpdateThatEndsOnTheLatestVersion()
        {
            // The phone in a process of its own, as the README starts it: the main page that shows the toast is the
            // first of its run (later ones share the data manager it made and never hear of outdated firmware).
            var screens = RunPhone(
                "tap Continue", "tap GoToInstructor", "tap Skip", "tap Skip",
                "manikin 01 firmware 1.4.0.100", "manikin 02 on", "manikin 03 rssi -80",
                "wait 2", "wait 1", "tap Update now", "wait 1.5", "tap 1.4.0.100", "wait 1", "wait 3",
                "back", "tap Settings", "tap Manikin software updates", "wait 1.5", "tap 1.4.2.165");
            Assert.Contains("Manikin Update Available", screens["wait 2"]);
            // The toast stays up for a while before it slides away.
            Assert.Contains("Update now", screens["wait 1"]);
            Assert.Contains("== SettingsUpdateManikinFirmwarePage", screens["tap Update now"]);
            var list = screens["wait 1.5"];
            Assert.Matches(@" 01 [^\n]* Update available 1\.4\.0\.100", list);
            Assert.Matches(@" 02 [^\n]* 1\.4\.2\.165", list);
            Assert.DoesNotContain(" 03 ", list);
            Assert.Matches(@"progress \d+%\s+\S*\s*01 1\.4\.0\.100", screens["wait 1 "]);
            Assert.Matches(@" 01 [^\n]* 1\.4\.2\.165", screens["wait 3"]);
            Assert.DoesNotContain("progress", screens["wait 3"]);
            // Listed anew from what the manikins advertise: 01 now runs the latest firmware.
            Assert.DoesNotContain("Update available", screens["tap Manikin software updates"] + screens["wait 1.5 "]);
            Assert.Contains("This manikin already has the latest firmware.", screens["tap 1.4.2.165"]);
        }

        [Fact]
        public void FailedTransferShowsTheFailureAndLeavesTheManikinOnItsFirmware()
        {
            var phone = StartOnboardingAt("OnboardingFirmwareUpdatePage");
            phone.Send("manikin 03 firmware 1.3.0.1");
            phone.Send("manikin 03 dfufail");
            var screen = Until(phone, s => s.Contains("Update available 1.3.0.1"));
            phone.Send("tap " + Row(screen, "03"));
            Assert.Contains("Update in progress", phone.Send("tap Next"));
            phone.Send("tap OK");
            screen = Until(phone, s => s.Contains("Update failed"));
            Assert.Contains("DeviceDisconnected: The manikin dropped the connection during the transfer.", screen);
            Assert.Contains("Update available 1.3.0.1", phone.Send("tap OK"));
            Assert.Equal(new byte[] { 1, 3, 0, 1 }, phone.Radio.Manikin("03").Firmware);
            phone.Stop();
        }

        /// <summary>The main page, as a new instructor reaches it: onboarding skipped; each class with a new data manager.</summary>
        private static Phone StartOnMainPage()
        {
            typeof(AScanningViewModel).GetField("_newDataManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DataManagerResolver().GetNew());
            var phone = TestPhone.StartPastNotice(out _);
            phone.Send("tap GoToInstructor");
            phone.Send("tap Skip");
            Assert.StartsWith("== MainPage", phone.Send("tap Skip"));
            return phone;
        }

        /// <summary>A first start, through the onboarding's steps with Next up to the given page.</summary>
        private static Phone StartOnboardingAt(string page)
        {
            var phone = TestPhone.StartPastNotice(out _);
            phone.Send("tap GoToInstructor");
            phone.Send("pick 1 4");
            string screen;
            do
                screen = phone.Send("tap Next");
            while (!screen.StartsWith("== " + page));
            return phone;
        }

        /// <summary>
        /// Runs the phone host as its own process on a new settings folder with the given commands; returns the screen
        /// after each command by command, a repeated command with a space added for each repetition.
        /// </summary>
        private static Dictionary<string, string> RunPhone(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "PhoneHost.dll") + "\" --settings \"" + TestPhone.NewSettingsFolder() + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using var process = Process.Start(start);
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEndAsync();
            Assert.True(process.WaitForExit(120000));
            var screens = new Dictionary<string, string>();
            foreach (var part in output.Result.Split("\n> ").Skip(1))
            {
                var command = part.Substring(0, part.IndexOf('\n'));
                while (screens.ContainsKey(command))
                    command += " ";
                screens[command] = part.Substring(command.Trim().Length + 1);
            }
            return screens;
        }

        /// <summary>The number to tap for a manikin's row in a firmware list.</summary>
        private static string Row(string screen, string manikin) => Regex.Match(screen, @"\[(\d+)\][^\[\n]*\s" + manikin + @"\s").Groups[1].Value;

        /// <summary>Lets time pass until the screen shows what is awaited.</summary>
        private static string Until(Phone phone, Func<string, bool> awaited, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            var screen = phone.Send("show");
            while (!awaited(screen) && DateTime.UtcNow < end)
                screen = phone.Send("wait 0.3");
            Assert.True(awaited(screen), screen);
            return screen;
        }
    }
}
