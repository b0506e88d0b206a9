/*
 * Checks that GlobalFSErrors records each error as "file -> message" text and raises
 * FileSystemError with partition, file name and message for each subscribed handler.
 */
using System.Collections.Generic;
using Xunit;

namespace DiscUtils.Tests
{
    public class GlobalFSErrorsTests
    {
        [Fact]
        public void AddErrorRecordsAndRaisesFileSystemError()
        {
            GlobalFSErrors errors = GlobalFSErrors.Instance;
            List<string> raised = new List<string>();
            FSErrorHandler handler = ( partition, filename, error ) => raised.Add( partition + "|" + filename + "|" + error );
            errors.FileSystemError += handler;
            errors.CurrentPartition = "part";
            errors.CurrentEntry = "entry.txt";

            // The one-argument form takes the file name from CurrentEntry, giving
            // "part|entry.txt|current entry failed" in the raised list.
            errors.AddError( "current entry failed" );
            errors.AddError( "file.txt", "named file failed" );
            // The removed handler sees nothing more, yet the next error is still recorded, as the
            // last assert shows.
            errors.FileSystemError -= handler;
            errors.AddError( "after.txt", "after removal" );

            Assert.Equal( new[] { "part|entry.txt|current entry failed", "part|file.txt|named file failed" }, raised );
            Assert.Contains( "file.txt -> named file failed", errors.Errors );
            Assert.Contains( "after.txt -> after removal", errors.Errors );
        }

        [Fact]
        public void CollectorMadeWithNewRecordsErrors()
        {
            // An instance made with new records errors as well, not only the shared Instance.
            GlobalFSErrors errors = new GlobalFSErrors();
            errors.AddError( "file.txt", "error" );
            Assert.Equal( new[] { "file.txt -> error" }, errors.Errors );
        }
    }
}
