/*
 * Keeps one shared, process-wide record of file-system error messages and tells any subscribers
 * about each one. AddError stores a formatted message in Errors and then calls the FileSystemError
 * handlers, passing CurrentPartition. Instance creates the shared object the first time it is
 * read. Adding and removing handlers uses compare-and-swap loops, so registrations made at the
 * same time on different threads are not lost.
 */
using System.Collections.Generic;

namespace DiscUtils
{
    public delegate void FSErrorHandler(string partition, string filename, string error);

    public class GlobalFSErrors
    {
        public string CurrentEntry = string.Empty;
        public string CurrentPartition = string.Empty;
        public bool CatchExceptions = true;
        public long MaxLoop = 10000000000;
        public List<string> Errors = new List<string>();

        private FSErrorHandler fileSystemError;
        public event FSErrorHandler FileSystemError
        {
            add
            {
                FSErrorHandler current = fileSystemError, expected;
                do
                {
                    expected = current;
                    FSErrorHandler updated = (FSErrorHandler)System.Delegate.Combine(expected, value);
                    // If another thread changed the delegate after it was read, CompareExchange
                    // returns that newer value, and the loop combines again on top of it.
                    current = System.Threading.Interlocked.CompareExchange(ref fileSystemError, updated, expected);
                } while (current != expected);
            }
            remove
            {
                FSErrorHandler current = fileSystemError, expected;
                do
                {
                    expected = current;
                    FSErrorHandler updated = (FSErrorHandler)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange(ref fileSystemError, updated, expected);
                } while (current != expected);
            }
        }

        public static GlobalFSErrors Instance
        {
            get
            {
                if (_GlobalFSErrors == null)
                {
                    // Only the first thread to get here stores its instance; the others use that one.
                    System.Threading.Interlocked.CompareExchange(ref _GlobalFSErrors, new GlobalFSErrors(), null);
                }
                return _GlobalFSErrors;
            }
        }
        private static GlobalFSErrors _GlobalFSErrors;

        public void AddError(string error)
        {
            // Uses CurrentEntry as the filename.
            AddError(CurrentEntry, error);
        }
        public void AddError(string filename, string error)
        {
            // For example, "a.txt" and "bad header" are stored as "a.txt -> bad header".
            Errors.Add(filename + " -> " + error);
            // Handlers receive the raw error text, not the formatted list entry.
            if (fileSystemError != null)
                fileSystemError(CurrentPartition, filename, error);
        }
    }
}
