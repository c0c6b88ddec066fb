/*
 * Runs the example program's Main in-process with the console captured, then checks its exit code
 * and printed lines: the sample card's fields and image paths, or the error name for a missing
 * file.
 */
using System;
using System.IO;
using Xunit;

namespace WSBKernel.Tests
{
    public class ExampleTests : TestEnv
    {
        /// <summary>
        /// Console.Out is process-wide, so it is restored in finally even if Main throws, and the
        /// captured text is still assigned to output.
        /// </summary>
        static int Run(out string output, params string[] args)
        {
            TextWriter saved = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                return WSBExample.Program.Main(args);
            }
            finally
            {
                Console.SetOut(saved);
                output = writer.ToString();
            }
        }

        // D1
        [Fact]
        public void ExamplePrintsTheSampleCard()
        {
            string output;
            Assert.Equal(0, Run(out output, RepoPath("example/sample/front.jpg"), RepoPath("example/sample/back.jpg")));
            Assert.Contains("Recognition: ER_SUCESS", output);
            Assert.Contains("Name: John Smith", output);
            Assert.Contains("Company: Acme Corp", output);
            Assert.Contains("Phone: +1 217 555 0100", output);
            Assert.Contains("Phone 2: 03-1234-5678", output);
            Assert.Contains("E-mail: john@acme.example", output);
            Assert.Contains("Address: 1 Main St, Springfield, IL 62701 USA", output);
            Assert.Contains("Address 2: 〒100-0001 日本東京都千代田区丸の内1-1", output);
            Assert.Contains("Side type: CST_DOUBLE", output);
            // Each image path runs from after its label to the next newline; Trim removes a
            // trailing '\r' or spaces before the file is checked on disk.
            foreach (string side in new[] { "Front image: ", "Back image: " })
            {
                int at = output.IndexOf(side) + side.Length;
                Assert.True(File.Exists(output.Substring(at, output.IndexOf('\n', at) - at).Trim()));
            }
        }

        // D1: a missing image gives the kernel's code and a non-zero exit.
        [Fact]
        public void ExampleReportsAMissingImage()
        {
            string output;
            // A missing input makes Main return 1 and print the kernel's error name.
            Assert.Equal(1, Run(out output, Env.ProjectPath + "none.jpg"));
            Assert.Contains("Recognition: ER_FILE_NOT_EIXST", output);
        }
    }
}
