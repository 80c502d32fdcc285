/*
 * Reads, writes and searches raw bytes in a file on disk, passing bytes around as uppercase
 * two-digit hex pairs joined by dashes, the format BitConverter.ToString produces. Each read,
 * write or search opens the file by the path stored at construction and closes it before
 * returning, so no stream stays open between calls. The two offset converters turn a six-digit hex
 * string into a number or into the same dashed form, which is what searchHex compares against.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace FRLG_WorldMapRepointer.Hex
{
    class GestionRom
    {
        #region attributes
        /// <summary>
        /// Path of the file that every method below opens; set only by the constructor.
        /// </summary>
        private string gFileName;
        private Classe.InformationRoms gRom;
        #endregion

        #region construct&destroy
        /// <summary>
        /// Create GestionRom object with file and Rom pointers
        /// </summary>
        /// <param name="localFileRoot"></param>
        /// <param name="infoRom"></param>
        public GestionRom(string localFileRoot, Classe.InformationRoms infoRom)
        {
            gFileName = localFileRoot;
            gRom = infoRom;
        }

        /// <summary>
        /// Destructor of GestionRom
        /// </summary>
        ~GestionRom() 
        { 
            gFileName = "";
            gRom = null;
        }
        #endregion

        #region methods
        public string readHEX(long offset, int quantiteRead)
        {
            byte[] octets;
            using (FileStream fs = File.OpenRead(this.gFileName))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                using (BinaryReader br = new BinaryReader(fs))
                {
                    // ReadBytes returns fewer bytes than requested when the end of the file comes
                    // first, so the returned string can be shorter than asked.
                    octets = br.ReadBytes(quantiteRead);
                }
            }
            return BitConverter.ToString(octets);
        }

        /// <summary>
        /// Eliminate carac caractere of string chaine.
        /// </summary>
        /// <param name="chaine"></param>
        /// <param name="caractere"></param>
        /// <returns>chaine without char</returns>
        private string EliminerCaractere(string chaine, char caractere)
        {
            // Walks backward from the last character so that removing one does not shift the
            // indices still to be visited; index 0 is never examined.
            for (int i = (chaine.Length - 1); i > 0; i--)
            {
                if (chaine[i].Equals(caractere))
                {
                    chaine = chaine.Remove(i, 1);
                }
            }
            return chaine;
        }

        /// <summary>
        /// Write in Hexadecimal.
        /// </summary>
        /// <param name="Position"></param>
        /// <param name="newValue"></param>
        public void writeHEX(long Position, string newValue)
        {
            // After the dashes are removed, the string must hold at least eight hex digits, or the
            // indexing below throws.
            newValue = EliminerCaractere(newValue, '-');
            byte[] ecrire = new byte[4];
            // Each pair of digits becomes one byte in the order given, e.g. "12-34-56-78" is
            // written as 0x12, 0x34, 0x56, 0x78.
            ecrire[0] = Convert.ToByte(newValue[0].ToString() + newValue[1].ToString(), 16);
            ecrire[1] = Convert.ToByte(newValue[2].ToString() + newValue[3].ToString(), 16);
            ecrire[2] = Convert.ToByte(newValue[4].ToString() + newValue[5].ToString(), 16);
            ecrire[3] = Convert.ToByte(newValue[6].ToString() + newValue[7].ToString(), 16);

            // OpenWrite does not truncate the file, so only the four bytes at Position are
            // overwritten.
            using (FileStream fs = File.OpenWrite(gFileName))
            {
                fs.Seek(Position, SeekOrigin.Begin);
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    bw.Write(ecrire);
                }
            }
        }

        /// <summary>
        /// convert hixadecimal offset to Number offset.
        /// </summary>
        /// <param name="offset">hexa offset</param>
        /// <returns>int position in file</returns>
        public long ConvertOffset(string offset)
        {
            string offsetRearrange = "";
            // Reverses the first three byte pairs and appends "08" as the last pair, e.g. "563412"
            // becomes "12345608", which parses to 0x12345608.
            offsetRearrange = offset.Substring(4, 2);
            offsetRearrange = offsetRearrange + offset.Substring(2, 2);
            offsetRearrange = offsetRearrange + offset.Substring(0, 2);
            offsetRearrange = offsetRearrange + "08";
            return long.Parse(offsetRearrange, NumberStyles.HexNumber);
        }

        /// <summary>
        /// Convert the offset choose to a readable string.
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public string ConvertOffsetToStr(string offset)
        {
            string offsetRearrange = "";
            // Builds the same reordering as ConvertOffset but joined with dashes, e.g. "563412"
            // gives "12-34-56-08", matching the format readHEX returns.
            offsetRearrange = offset.Substring(4, 2) + "-";
            offsetRearrange = offsetRearrange + offset.Substring(2, 2) + "-";
            offsetRearrange = offsetRearrange + offset.Substring(0, 2) + "-";
            offsetRearrange = offsetRearrange + "08";
            return offsetRearrange;
        }

        /// <summary>
        /// Search a pattern in the file.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="nbOctets"></param>
        /// <returns></returns>
        public long searchHex(string value, int nbOctets)
        {
            long position = 0;
            using (FileStream fs = File.OpenRead(this.gFileName))
            {
                // Scanning begins at offset 0x120 and advances one byte per attempt, so
                // overlapping windows are all tested.
                int StartPositionSearch = 0x120;
                Boolean trouve = false;
                using (BinaryReader br = new BinaryReader(fs))
                {
                    while (!trouve && StartPositionSearch < fs.Length)
                    {
                        fs.Seek(StartPositionSearch, SeekOrigin.Begin);
                        byte[] octets = br.ReadBytes(nbOctets);
                        // The comparison is case-sensitive and BitConverter emits uppercase, so
                        // value must use uppercase hex and dashes.
                        if (BitConverter.ToString(octets).Equals(value))
                        {
                            position = br.BaseStream.Position;
                            trouve = true;
                        }
                        else
                        {
                            StartPositionSearch++;
                        }
                    }
                }
            }
            // After a match the stream sits just past the matched bytes, so subtracting nbOctets
            // gives the match start; with no match, position stays 0 and the result is -nbOctets.
            return position - nbOctets;
        }
        #endregion
    }
}
