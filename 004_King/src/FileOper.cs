/*
 * Static file helpers: zipFiles copies listed files to temporary names on a given drive, zips
 * those copies into memory and returns the archive bytes; the other methods read a whole file into
 * bytes, append text to a file, or write bytes over a file.
 */
using System;
using System.Web;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
namespace King
{
    public static class FileOper
    {
        #region 压缩指定的文件列表
        /// <summary>
        /// 压缩指定的文件列表并返回压缩后的字节流
        /// </summary>
        /// <param name="zipFiles">要压缩的文件列表</param>
        /// <param name="tempFileDisk">临时文件要保存的硬盘盘符</param>
        public static byte[] zipFiles(System.Collections.ArrayList zipFiles, string tempFileDisk)
        {
            // The archive is built in this MemoryStream, and its bytes are read out before the
            // using block disposes the ZipFile.
            MemoryStream fileOut = new MemoryStream();
            byte[] bytes = null;
            using (ZipFile zip = ZipFile.Create(fileOut))
            {
                zip.BeginUpdate();
                ZipNameTransform ztf = new ZipNameTransform();
                zip.NameTransform = ztf;
                // Each source is copied to the root of drive tempFileDisk as filename plus the
                // source's extension, and that copy is what gets zipped. For example, filename
                // report, source C:\data\r1.xlsx and disk D give D:\report.xlsx, whose entry name
                // is report.xlsx once the name transform drops the drive. Two items with the same
                // filename and extension share one temp path.
                foreach (zipFile f in zipFiles)
                {
                    FileInfo tempfif = new FileInfo(f.filepath);
                    //生成临时文件
                    f.tempFilePath = tempFileDisk + ":\\" + f.filename + Path.GetExtension(f.filepath);
                    //判断临时文件是否存在，存在则先删除
                    FileInfo tempzfif = new FileInfo(f.tempFilePath);
                    if (tempzfif.Exists)
                        tempzfif.Delete();
                    tempfif.CopyTo(f.tempFilePath);
                    zip.Add(f.tempFilePath);
                }
                zip.CommitUpdate();
                // CommitUpdate writes the archive to fileOut; the stream is rewound to position 0
                // before its whole length is copied into bytes.
                bytes = new byte[fileOut.Length];
                fileOut.Position = 0;
                fileOut.Read(bytes, 0, bytes.Length);
            }
            //删除临时创建的文件
            foreach (zipFile f in zipFiles)
            {
                // The temp copies are deleted only after the archive is built; when an exception
                // occurs above, this loop is not reached.
                FileInfo fi = new FileInfo(f.tempFilePath);
                fi.Delete();
            }
            return bytes;
        }
        /// <summary>
        /// One file to zip: filename is the entry name without extension, filepath is the source,
        /// and zipFiles fills in tempFilePath.
        /// </summary>
        public class zipFile
        {
            public string filename;
            public string filepath;
            public string tempFilePath;
        }
        #endregion

        #region 获得文件byte[]
        /// <summary>
        /// 获得文件byte[]类型
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static byte[] getBytesFromFile(string filePath)
        {
            // FileShare.ReadWrite lets the read succeed while other handles have the file open for
            // writing; the length cast to int limits this to files that fit in one array.
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader br = new BinaryReader(fs);
            byte[] returnBytes = br.ReadBytes((int)br.BaseStream.Length);
            br.Close();
            fs.Close();
            return returnBytes;
        }
        #endregion

        #region 字符串写入指定文件中
        /// <summary>
        /// 字符串写入指定文件中
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="FilePath">文件地址</param>
        public static void WriteStringToFile(string str, string FilePath)
        {
            string FileName = FilePath;

            // Existing content is kept and str is appended at the end; the file is created first
            // only when it is missing.
            if (!File.Exists(FileName))
            {
                FileStream F = File.Create(FileName);
                F.Close();//不存在则创建文件
            }
            StreamWriter SW = File.AppendText(FileName);
            SW.Write(str);
            SW.Close();
        }
        #endregion

        #region 读取字节流到磁盘文件
        /// <summary>
        /// 读取字节流到磁盘文件
        /// </summary>
        /// <param name="pReadByte"></param>
        /// <param name="fileName"></param>
        public static bool writeFile(byte[] pReadByte, string fileName)
        {
            System.IO.FileStream pFileStream = null;
            try
            {
                // FileMode.Create truncates an existing file, so these bytes replace its content.
                // Any exception, a null array included, returns false instead of propagating.
                pFileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (pFileStream != null)
                {
                    pFileStream.Close();
                    pFileStream.Dispose();
                }
            }
            return true;
        }
        #endregion
    }
}
