/*
 * Tests the console dialog service by redirecting standard input and output around each call.
 * Answer swaps Console.In for a reader over the canned text and Console.Out for a string writer,
 * runs one request, then restores both and hands back what was printed. xUnit runs tests in the
 * same "Console" collection one after another, so two tests never swap the process-wide streams at
 * once.
 */
using System;
using System.IO;
using ObvaVex.Components.Services;
using Xunit;

namespace Rendarel.Tests.Components
{
    [Collection("Console")]
    public class ConsoleDialogTests
    {
        private static T Answer<T>(string input, Func<ConsoleDialogService, T> ask, out string output)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            var writer = new StringWriter();
            try
            {
                Console.SetIn(new StringReader(input));
                Console.SetOut(writer);
                return ask(new ConsoleDialogService());
            }
            finally
            {
                // The streams are restored in finally so a throwing request cannot leave the
                // console redirected for later tests. The output is also captured there, so it is
                // available even when the request throws.
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                output = writer.ToString();
            }
        }

        [Fact]
        public void AsksOnTheConsole()
        {
            var settings = new DialogMessageSettings("Overwrite?", "Copy", DialogMessageType.Question, DialogButton.YesNoAll);
            Assert.Equal(DialogResult.YesAll, Answer("yta\n", d => d.ShowMessage(settings), out string shown));
            Assert.Contains("Copy", shown);
            Assert.Contains("Yes/Yes to all/No/No to all? ", shown);
            // An unrecognised answer and an empty input, which is end of stream, both come back as
            // NoAll for a YesNoAll question.
            Assert.Equal(DialogResult.NoAll, Answer("maybe\n", d => d.ShowMessage(settings), out _));
            Assert.Equal(DialogResult.NoAll, Answer("", d => d.ShowMessage(settings), out _));
            Assert.Equal(DialogResult.OK, Answer("\n", d => d.ShowMessage(new DialogMessageSettings("Done", DialogMessageType.Information, DialogButton.None)), out _));

            Assert.Equal("pump 1", Answer("pump 1\n", d => d.RequestInput(new DialogInputSettings("Name?")), out shown));
            Assert.Contains("Name?", shown);
            Assert.Equal(42, Answer("42\n", d => d.RequestInteger(new DialogInputIntegerSettings("Count?")), out _));
            // 99999999999 is larger than int.MaxValue (2147483647), so the integer request yields
            // null rather than a number.
            Assert.Null(Answer("99999999999\n", d => d.RequestInteger(new DialogInputIntegerSettings("Count?")), out _));
            Assert.Equal(new[] { "/tmp/a.pack" }, Answer("/tmp/a.pack\n", d => d.BrowseFile(new DialogFileSettings("Firmware")), out _));
            Assert.Equal("/data", Answer("\n", d => d.BrowseFolder("/data"), out _));
        }
    }
}
