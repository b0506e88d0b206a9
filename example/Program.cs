/*
 * Prints the detected format and sector geometry of each image path given on the command line.
 * Unrecognised images, and files that fail to open or read, go to the GlobalFSErrors collector
 * instead. The exit code is 1 when the collector holds any error once every path has been tried,
 * else 0.
 */
using System;
using System.IO;
using DiscUtils;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Print the format and sector geometry of each image; report the rest through GlobalFSErrors
        /// </summary>
        public static int Main( string[] args )
        {
            GlobalFSErrors errors = GlobalFSErrors.Instance;
            // Each error is written to standard error as it is added, so messages appear alongside
            // the per-image lines.
            errors.FileSystemError += ( partition, filename, error ) => Console.Error.WriteLine( filename + ": " + error );

            foreach ( string path in args )
            {
                try
                {
                    using ( FileStream image = File.OpenRead( path ) )
                    {
                        enm_Format format = Utils.Detect( image );
                        if ( format == enm_Format.AutoDetect )
                        {
                            errors.AddError( path, "no known disc image format" );
                            continue;
                        }
                        Console.WriteLine( "{0}: {1}, sector size {2}, offset {3}, data length {4}",
                            path, format, Utils.SectorSize( format ), Utils.SectorOffset( format ), Utils.DataLength( format ) );
                    }
                }
                catch ( Exception e ) when ( e is IOException || e is UnauthorizedAccessException )
                {
                    errors.AddError( path, e.Message );
                }
            }

            return errors.Errors.Count > 0 ? 1 : 0;
        }
    }
} // ns
