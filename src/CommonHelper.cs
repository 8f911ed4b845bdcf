using System;
using System.Text;
using EnvDTE;
using System.Resources;
using System.Resources.Tools;
using System.CodeDom;
using System.IO;
using Microsoft.Data.Entity.Design.Extensibility;

namespace SelfTrackingEntityGenerator.EFExtension
{
    public static class CommonHelper
    {
        /// <summary>
        /// Splits only on backslashes, so both paths must be Windows-style; a forward slash stays
        /// inside a segment and segments are compared case-sensitively.
        /// </summary>
        public static string RelativePath(string absolutePath, string relativeTo)
        {
            string[] absoluteDirectories = absolutePath.Split('\\');
            string[] relativeDirectories = relativeTo.Split('\\');

            //Get the shortest of the two paths 
            int length = absoluteDirectories.Length < relativeDirectories.Length ? absoluteDirectories.Length : relativeDirectories.Length;

            //Use to determine where in the loop we exited 
            int lastCommonRoot = -1;
            // Kept outside the loops so the common-root scan can record where the first differing
            // segment was found.
            int index;
            
            //Find common root 
            for (index = 0; index < length; index++)
                if (absoluteDirectories[index] == relativeDirectories[index])
                    lastCommonRoot = index;
                else break;

            //If we didn't find a common prefix then throw 
            if (lastCommonRoot == -1)
                throw new ArgumentException("Paths do not have a common base");


            //Build up the relative path 
            StringBuilder relativePath = new StringBuilder();

            //Add on the .. 
            for (index = lastCommonRoot + 1; index < absoluteDirectories.Length; index++)
                if (absoluteDirectories[index].Length > 0) relativePath.Append("..\\");

            //Add on the folders 
            for (index = lastCommonRoot + 1; index < relativeDirectories.Length - 1; index++)
                relativePath.Append(relativeDirectories[index] + "\\");
            // The last segment of relativeTo is appended without a trailing backslash, so a file
            // name comes out as the final part.
            relativePath.Append(relativeDirectories[relativeDirectories.Length - 1]);

            // Example: "C:\Proj" against "C:\Proj\Res\A.resx" gives "Res\A.resx"; against
            // "C:\Other\A.resx" it gives "..\Other\A.resx".
            return relativePath.ToString();
        }
        /// <summary>
        /// Searches the stream for the given string, starting at its current position.
        /// </summary>
        /// <param name="fs">The stream to search.</param>
        /// <param name="searchString">The string to look for.</param> 
        /// <returns>Start position of the match, or -1 if it was not found.</returns>
        public static long Seek(FileStream fs, string searchString)
        {
            // Bytes are compared with chars, so only single-byte characters in the file can match.
            char[] value = searchString.ToCharArray();
            long StartPos = -1;
            long EndPos = 0;
            long originalPos = fs.Position;
            int b;

            while ((b = fs.ReadByte()) != -1)
            {
                if (b == value[EndPos])
                {
                    if (EndPos + 1 == value.Length)
                    {
                        // ReadByte has already moved past the match, so stepping back by the
                        // length gives its first byte; the stream is left positioned there.
                        StartPos = fs.Position - value.Length;
                        fs.Position = StartPos;
                        break;
                    }
                    else
                        EndPos++;
                }
                else if (EndPos > 0)
                {
                    // Resumes one byte after the start of the failed partial match, so a match
                    // that begins inside it is still found.
                    fs.Position -= EndPos;
                    EndPos = 0;
                }
                else
                {
                    EndPos = 0;
                }
            }
            // On a miss the stream position is put back, so callers can try other strings from the
            // same point.
            if (StartPos == -1)
            {
                //not found, restore filestream position.
                fs.Position = originalPos;
            }

            return StartPos;
        }
    }

}
