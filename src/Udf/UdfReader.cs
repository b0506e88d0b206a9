using System.IO;
using System.Text;

namespace DiscUtils.Udf
{
    public static class UdfReader
    {
        /// <summary>
        /// Walk the Volume Recognition Sequence (ECMA-167) from sector 16 for an NSR02 or NSR03 descriptor
        /// </summary>
        public static bool Detect( Stream data )
        {
            int sectorSize = Utils.SectorSize( enm_Format.Udf );
            BinaryReader reader = new BinaryReader( data );
            for ( long position = 16L * sectorSize; ; position += sectorSize )
            {
                data.Position = position;
                byte[] descriptor = reader.ReadBytes( 6 );
                if ( descriptor.Length < 6 )
                {
                    return false;
                }

                switch ( Encoding.ASCII.GetString( descriptor, 1, 5 ) )
                {
                    case "NSR02":
                    case "NSR03":
                        return true;
                    case "CD001":
                    case "BEA01":
                    case "BOOT2":
                    case "CDW02":
                        break;
                    default:
                        // TEA01 ends the sequence, and so does any identifier it does not know
                        return false;
                }
            }
        }
    }
} // ns
