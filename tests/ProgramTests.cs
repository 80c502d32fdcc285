using System;
using System.IO;
using Xunit;

namespace FRLG_WorldMapRepointer.Tests
{
    public class ProgramTests : IDisposable
    {
        #region attributes
        private readonly string gFileName = Path.GetTempFileName();
        #endregion

        #region construct&destroy
        /// <summary>
        /// Write a 0x200 byte Rom holding the pointer EF-CD-AB-08 at 0x10 and at 0x150.
        /// </summary>
        public ProgramTests()
        {
            byte[] octets = new byte[0x200];
            for (int i = 0; i < octets.Length; i++)
            {
                octets[i] = (byte)i;
            }
            byte[] pointer = { 0xEF, 0xCD, 0xAB, 0x08 };
            pointer.CopyTo(octets, 0x10);
            pointer.CopyTo(octets, 0x150);
            File.WriteAllBytes(gFileName, octets);
        }

        public void Dispose()
        {
            File.Delete(gFileName);
        }
        #endregion

        #region methods
        /// <summary>
        /// Run Program.Main on the Rom and return what it prints.
        /// </summary>
        private string Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Program.Main([gFileName, .. args]));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Replace("\r", "");
        }

        [Fact]
        public void ReadShowsBytesAndFewerNearTheEnd()
        {
            Assert.Equal("20-21-22-23\n", Run("read", "120", "4"));
            Assert.Equal("FE-FF\n", Run("read", "1FE", "4"));
        }

        [Fact]
        public void PointerReversesTheOffsetAndAdds08()
        {
            Assert.Equal("EF-CD-AB-08\nEFCDAB08\n", Run("pointer", "ABCDEF"));
        }

        [Fact]
        public void SearchStartsAt0x120AndSaysNotFound()
        {
            Assert.Equal("150\n", Run("search", "EF-CD-AB-08"));
            Assert.Equal("not found\n", Run("search", "12-34-56-78"));
        }

        [Fact]
        public void WriteChangesOnlyTheFourBytes()
        {
            byte[] before = File.ReadAllBytes(gFileName);
            Assert.Equal("56-34-12-08\n", Run("write", "150", "56341208"));
            byte[] after = File.ReadAllBytes(gFileName);
            Assert.Equal(before.Length, after.Length);
            Assert.Equal(new byte[] { 0x56, 0x34, 0x12, 0x08 }, after[0x150..0x154]);
            Assert.Equal(before[..0x150], after[..0x150]);
            Assert.Equal(before[0x154..], after[0x154..]);
        }
        #endregion
    }
}
