/*
 * Tests Utils.Detect and the sector geometry helpers on images built in memory. Cooked builds
 * 2048-byte sectors with identifiers from sector 16 on, and Raw rewraps them as 2352-byte Mode 2
 * sectors. Each assertion then shows which identifier sequence or sector header leads to which
 * enm_Format. The optional second argument to Detect limits which formats may be returned.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace DiscUtils.Tests
{
    public class UtilsTests
    {
        // A cooked image whose sectors from 16 on start with the given standard identifiers
        private static byte[] Cooked( params string[] identifiers )
        {
            // Sectors 0 to 15 stay zero. With one identifier the image is 17 * 2048 = 34816 bytes,
            // and the identifier starts at byte 32769, leaving the first byte of that sector zero.
            byte[] image = new byte[ ( 16 + identifiers.Length ) * 2048 ];
            for ( int i = 0; i < identifiers.Length; i++ )
            {
                Encoding.ASCII.GetBytes( identifiers[ i ] ).CopyTo( image, ( 16 + i ) * 2048 + 1 );
            }
            return image;
        }

        // The cooked image's sectors wrapped as raw Mode 2 sectors with the given submode
        private static byte[] Raw( byte[] cooked, byte submode )
        {
            // Each cooked sector becomes one raw sector. Byte 15 holds mode 2, bytes 18 and 22
            // both hold the submode, and the data starts at byte 24, so 17 cooked sectors give
            // 39984 bytes.
            byte[] image = new byte[ cooked.Length / 2048 * 2352 ];
            for ( int s = 0; s < cooked.Length / 2048; s++ )
            {
                image[ s * 2352 + 15 ] = 2;
                image[ s * 2352 + 18 ] = image[ s * 2352 + 22 ] = submode;
                Array.Copy( cooked, s * 2048, image, s * 2352 + 24, 2048 );
            }
            return image;
        }

        private static enm_Format Detect( byte[] image )
        {
            return Utils.Detect( new MemoryStream( image ) );
        }

        [Fact]
        public void DetectsIso9660()
        {
            Assert.Equal( enm_Format.Iso9660, Detect( Cooked( "CD001", "CD001" ) ) );
            Assert.Equal( enm_Format.AutoDetect, Utils.Detect( new MemoryStream( Cooked( "CD001" ) ), enm_Format.Udf ) );
        }

        [Fact]
        public void DetectsRawMode2ByForm()
        {
            Assert.Equal( enm_Format.Iso9660_Mode2_Form1, Detect( Raw( Cooked( "CD001" ), 0x08 ) ) );
            // Only the submode differs from the line above: 0x08 yields Form 1 and 0x28 yields
            // Form 2.
            Assert.Equal( enm_Format.Iso9660_Mode2_Form2, Detect( Raw( Cooked( "CD001" ), 0x28 ) ) );
            Assert.Equal( enm_Format.AutoDetect, Utils.Detect( new MemoryStream( Raw( Cooked( "CD001" ), 0x08 ) ), enm_Format.Iso9660_Mode2_Form2 ) );
        }

        [Fact]
        public void EmptyStreamGivesAutoDetect()
        {
            Assert.Equal( enm_Format.AutoDetect, Detect( new byte[ 0 ] ) );
        }

        [Fact]
        public void DetectsUdf()
        {
            Assert.Equal( enm_Format.Udf, Detect( Cooked( "BEA01", "NSR03", "TEA01" ) ) );
            // The same identifiers with NSR03 placed after TEA01 are not accepted, so their order
            // matters.
            Assert.Equal( enm_Format.AutoDetect, Detect( Cooked( "BEA01", "TEA01", "NSR03" ) ) );
        }

        [Fact]
        public void DetectsUdfBridgeAndIsoWithoutUdf()
        {
            byte[] bridge = Cooked( "CD001", "BEA01", "NSR02", "TEA01" );
            Assert.Equal( enm_Format.Udf, Detect( bridge ) );
            // Leaving Udf out of the candidates makes the bridge image's leading CD001 be reported
            // instead.
            Assert.Equal( enm_Format.Iso9660, Utils.Detect( new MemoryStream( bridge ), enm_Format.Iso9660 | enm_Format.Iso9660_Mode2_Form1 ) );
        }

        [Fact]
        public void SectorGeometry()
        {
            Assert.Equal( new[] { 2048, 0, 2048 }, Geometry( enm_Format.Iso9660 ) );
            Assert.Equal( new[] { 2352, 24, 2048 }, Geometry( enm_Format.Iso9660_Mode2_Form1 ) );
            // Form 2 keeps the 24-byte offset but carries 2324 data bytes per sector instead of
            // 2048.
            Assert.Equal( new[] { 2352, 24, 2324 }, Geometry( enm_Format.Iso9660_Mode2_Form2 ) );
        }

        private static int[] Geometry( enm_Format format )
        {
            return new[] { Utils.SectorSize( format ), Utils.SectorOffset( format ), Utils.DataLength( format ) };
        }
    }
}
