using System;
using System.Globalization;

namespace FRLG_WorldMapRepointer
{
    class Program
    {
        #region methods
        /// <summary>
        /// Run one command of the Rom: read, pointer, search or write.
        /// </summary>
        /// <param name="args">ROM COMMAND ARGS</param>
        /// <returns>0 when the command ran, 1 with the usage line</returns>
        public static int Main(string[] args)
        {
            if (args.Length < 3 || (args.Length < 4 && (args[1] == "read" || args[1] == "write")))
            {
                return Usage();
            }
            Hex.GestionRom rom = new Hex.GestionRom(args[0], new Classe.InformationRoms());
            switch (args[1])
            {
                case "read":
                    Console.WriteLine(rom.readHEX(long.Parse(args[2], NumberStyles.HexNumber), int.Parse(args[3])));
                    break;
                case "pointer":
                    Console.WriteLine(rom.ConvertOffsetToStr(args[2]));
                    Console.WriteLine(rom.ConvertOffset(args[2]).ToString("X8"));
                    break;
                case "search":
                    long position = rom.searchHex(args[2], (args[2].Length + 1) / 3);
                    Console.WriteLine(position < 0 ? "not found" : position.ToString("X"));
                    break;
                case "write":
                    long positionWrite = long.Parse(args[2], NumberStyles.HexNumber);
                    rom.writeHEX(positionWrite, args[3]);
                    Console.WriteLine(rom.readHEX(positionWrite, 4));
                    break;
                default:
                    return Usage();
            }
            return 0;
        }

        /// <summary>
        /// Print the usage line.
        /// </summary>
        /// <returns>1</returns>
        private static int Usage()
        {
            Console.WriteLine("usage: ROM read POSITION COUNT | ROM pointer OFFSET | ROM search PATTERN | ROM write POSITION VALUE");
            return 1;
        }
        #endregion
    }
}
