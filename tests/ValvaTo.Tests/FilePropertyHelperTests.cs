/*
 * Tests FilePropertyHelper's size text, its extension-to-type rules and its recursive file
 * listing, the last on a temporary folder tree.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ValvaTo.Model;
using Xunit;

namespace ValvaTo.Tests
{
    public class FilePropertyHelperTests
    {
        [Fact]
        public void Size_text_is_KB_below_a_megabyte_and_truncated_MB_above()
        {
            // Invariant culture fixes the decimal separator, so "1.50" compares the same on any
            // machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("0KB", FilePropertyHelper.GetRateString(0));
            // 1536 bytes is 1536 / 1024 = 1.50 KB; 1048575, one byte short of a megabyte, stays in
            // KB as 1024.00.
            Assert.Equal("1.50 KB", FilePropertyHelper.GetRateString(1536));
            Assert.Equal("1024.00 KB", FilePropertyHelper.GetRateString(1048575));
            // 2097151 / 1048576 is 1.999999..., shown as 1.99, not rounded up to 2.00.
            Assert.Equal("1.99 MB", FilePropertyHelper.GetRateString(2097151));
        }

        [Fact]
        public void File_type_takes_the_first_matching_rule_and_a_mixed_list_is_File()
        {
            // The extension match ignores case, so .XLSM is excel.
            Assert.Equal(FileType.excel, FilePropertyHelper.GetFileType(".XLSM"));
            Assert.Equal(FileType.word, FilePropertyHelper.GetFileType(".docx"));
            Assert.Equal(FileType.File, FilePropertyHelper.GetFileType(".xyz"));
            // A name with no extension does not spoil an all-image list, while one png with one
            // pdf falls back to File.
            Assert.Equal(FileType.image, FilePropertyHelper.GetFileTypeName(new List<string> { "a.png", "b.jpg", "noext" }));
            Assert.Equal(FileType.File, FilePropertyHelper.GetFileTypeName(new List<string> { "a.png", "b.pdf" }));
        }

        [Fact]
        public void File_list_expands_folders_recursively_and_sums_sizes()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(root, "sub", "deeper"));
            File.WriteAllBytes(Path.Combine(root, "a.txt"), new byte[10]);
            File.WriteAllBytes(Path.Combine(root, "sub", "deeper", "b.bin"), new byte[5]);
            var single = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllBytes(single, new byte[7]);
            long size = 0;

            var files = FilePropertyHelper.GetFileList(new List<string> { root, single }, ref size);

            Assert.Equal(3, files!.Count);
            Assert.Contains(Path.Combine(root, "sub", "deeper", "b.bin"), files);
            // 10 + 5 bytes from the folder tree plus 7 for the single file gives 22; the count of
            // 3 shows the folders themselves add no entries.
            Assert.Equal(22, size);
            // An empty input list yields null, not an empty list.
            Assert.Null(FilePropertyHelper.GetFileList(new List<string>(), ref size));
        }
    }
}
