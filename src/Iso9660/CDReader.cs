using System.IO;
using System.Text;

namespace DiscUtils.Iso9660
{
    public static class CDReader
    {
        /// <summary>
        /// ISO 9660 volume descriptor at sector 16 of 2048-byte sectors
        /// </summary>
        public static bool Detect( Stream data )
        {
            return HasVolumeDescriptor( data, enm_Format.Iso9660, -1 );
        }

        /// <summary>
        /// ISO 9660 in raw 2352-byte Mode 2 Form 1 sectors
        /// </summary>
        public static bool Detect_Mode2_Form1( Stream data )
        {
            return HasVolumeDescriptor( data, enm_Format.Iso9660_Mode2_Form1, 0x00 );
        }

        /// <summary>
        /// ISO 9660 in raw 2352-byte Mode 2 Form 2 sectors
        /// </summary>
        public static bool Detect_Mode2_Form2( Stream data )
        {
            return HasVolumeDescriptor( data, enm_Format.Iso9660_Mode2_Form2, Form2Bit );
        }

        private const int SubmodeByte = 18;
        private const int Form2Bit = 0x20;

        /// <summary>
        /// Looks for "CD001" at byte 1 of the user data of sector 16 in the format's geometry.
        /// form is the Form 2 bit that the raw sector's submode must hold, or -1 for 2048-byte sectors.
        /// </summary>
        private static bool HasVolumeDescriptor( Stream data, enm_Format format, int form )
        {
            int offset = Utils.SectorOffset( format );
            data.Position = 16L * Utils.SectorSize( format );
            byte[] sector = new BinaryReader( data ).ReadBytes( offset + 6 );
            if ( sector.Length < offset + 6 )
            {
                return false;
            }

            if ( form >= 0 && ( sector[ SubmodeByte ] & Form2Bit ) != form )
            {
                return false;
            }

            return Encoding.ASCII.GetString( sector, offset + 1, 5 ) == "CD001";
        }
    }
} // ns
