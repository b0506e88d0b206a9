/*
 * Identifies whether a stream holds a UDF or ISO 9660 image, then maps the detected format to its
 * sector layout. Detect returns a single enm_Format value. SectorSize, SectorOffset and DataLength
 * turn that value into the byte stride between sectors, where user data starts inside each sector,
 * and how many user bytes each sector carries. For formats other than the two Mode 2 ones, all
 * three describe plain 2048-byte sectors starting at offset 0.
 */
using System;
using System.IO; 
using DiscUtils.Iso9660; 
using DiscUtils.Udf; 

namespace DiscUtils
{ 
    public static class Utils
    {
        /// <summary>
        /// 0x800 is 2048 bytes, used as stride and data length by every format except the raw Mode
        /// 2 ones.
        /// </summary>
        public const int DefaultSectorSize = 0x800;

        /// <summary>
        /// Detect the format of given data stream (ISOnnn or UDF)
        /// </summary>
        public static enm_Format Detect(
            Stream data, 
            enm_Format options = ( enm_Format.Iso9660 
                | enm_Format.Iso9660_Joliet 
                | enm_Format.Iso9660_RockRidge 
                | enm_Format.Iso9660_Mode2_Form1 
                | enm_Format.Iso9660_Mode2_Form2 
                | enm_Format.Udf ) 
            )
        {
            // Each probe runs only when its bit is set in options, and the first match returns, so
            // UDF wins over any ISO 9660 probe.
            if ( ( options & enm_Format.Udf ) == enm_Format.Udf && UdfReader.Detect( data ) )
            {
                return enm_Format.Udf;
            }

            if ( ( options & enm_Format.Iso9660 ) == enm_Format.Iso9660 && CDReader.Detect( data ) )
            {
                return enm_Format.Iso9660;
            }

            // Joliet and Rock Ridge reuse the plain CDReader.Detect probe and report Iso9660, so
            // Detect never returns those two bits.
            if ( ( options & enm_Format.Iso9660_Joliet ) == enm_Format.Iso9660_Joliet && CDReader.Detect( data ) )
            {
                return enm_Format.Iso9660;
            }

            if ( ( options & enm_Format.Iso9660_RockRidge ) == enm_Format.Iso9660_RockRidge && CDReader.Detect( data ) )
            {
                return enm_Format.Iso9660;
            }

            if ( ( options & enm_Format.Iso9660_Mode2_Form1 ) == enm_Format.Iso9660_Mode2_Form1 && CDReader.Detect_Mode2_Form1( data ) )
            {
                return enm_Format.Iso9660_Mode2_Form1;
            }

            if ( ( options & enm_Format.Iso9660_Mode2_Form2 ) == enm_Format.Iso9660_Mode2_Form2 && CDReader.Detect_Mode2_Form2( data ) )
            {
                return enm_Format.Iso9660_Mode2_Form2;
            }

            // AutoDetect is zero and means no enabled probe matched, which is also the result when
            // options is AutoDetect itself.
            return enm_Format.AutoDetect;
        }
        /// <summary>
        /// Raw Mode 2 images store 2352 bytes per sector; every other format, including unknown
        /// values, uses 2048.
        /// </summary>
        public static int SectorSize( enm_Format format )
        {
            switch ( format )
            {
                case enm_Format.AutoDetect:
                    return DefaultSectorSize;
                case enm_Format.Iso9660:
                    return DefaultSectorSize;
                case enm_Format.Iso9660_Joliet:
                    return DefaultSectorSize;
                case enm_Format.Iso9660_RockRidge:
                    return DefaultSectorSize;
                case enm_Format.Iso9660_Mode2_Form1:
                    return 2352; // raw: 2352 sectors
                case enm_Format.Iso9660_Mode2_Form2:
                    return 2352; // raw: 2352 sectors
                default:
                    return DefaultSectorSize;
            }
        }

        /// <summary>
        /// Bytes to skip inside each sector before user data: 0x18 (24) for raw Mode 2 sectors and
        /// 0 for 2048-byte sectors.
        /// </summary>
        public static int SectorOffset( enm_Format format = enm_Format.Iso9660 )
        {
            switch ( format )
            {
                case enm_Format.AutoDetect:
                    return 0x0000;
                case enm_Format.Iso9660:
                    return 0x0000;
                case enm_Format.Iso9660_Joliet:
                    return 0x0000;
                case enm_Format.Iso9660_RockRidge:
                    return 0x0000;
                case enm_Format.Iso9660_Mode2_Form1:
                    return 0x0018;
                case enm_Format.Iso9660_Mode2_Form2:
                    return 0x0018; // raw: 2352 sectors
                default:
                    return 0x0000;
            }
        }
        /// <summary>
        /// For Form 2, 0x914 is 2324, so with offset 24 the data covers bytes 24 to 2347 of a
        /// 2352-byte sector; Form 1 reads 2048 bytes, covering 24 to 2071.
        /// </summary>
        public static int DataLength(enm_Format format)
        {
            switch ( format )
            {
                case enm_Format.AutoDetect:
                    return DefaultSectorSize;
                case enm_Format.Iso9660:
                    return DefaultSectorSize;
                case enm_Format.Iso9660_Joliet:
                    return DefaultSectorSize;
                case enm_Format.Iso9660_RockRidge:
                    return DefaultSectorSize;
                case enm_Format.Iso9660_Mode2_Form1:
                    return DefaultSectorSize;
                case enm_Format.Iso9660_Mode2_Form2:
                    return 0x914; // raw: 2352 sectors
                default:
                    return DefaultSectorSize;
            }
        }
    }
    /// <summary>
    /// Each format owns one bit, so values can be OR-ed into Detect's options; its default sets all
    /// six bits, 0x3F.
    /// </summary>
    [Flags]
    public enum enm_Format
    {
        AutoDetect = ( 0x0 << 0 ),
        Iso9660 = ( 0x1 << 0 ),
        Iso9660_Joliet = ( 0x1 << 1 ),
        Iso9660_RockRidge = ( 0x1 << 2 ),
        Iso9660_Mode2_Form1 = ( 0x1 << 3 ),
        Iso9660_Mode2_Form2 = ( 0x1 << 4 ),
        Udf = ( 0x1 << 5 )

    };
} // ns
