/*
 * Builds an MVC file download from either an in-memory byte array or a file on disk given by path.
 * The constructor chosen sets the mode: the byte-array constructors set IsBytes and the path
 * constructors clear it. Each constructor computes the download name once, based on the current
 * request's browser. WriteFile then turns off caching and adds an attachment Content-Disposition
 * header. It either sends the bytes unbuffered or streams the mapped file, deleting it afterward
 * when asked.
 */
using System.IO;

namespace System.Web.Mvc.Extensions
{
	public class FileContentResultEx : FileResult
	{
        private string FileName { get; set; }
        private string FilePath { get; set; }
        private bool IsDelete { get; set; }
        private Boolean IsBytes { get; set; }
        private byte[] Datas { get; set; }
        public FileContentResultEx(string fileName, string filePath) : this(fileName, filePath, "Application/octet-stream", false) { }
        public FileContentResultEx(string fileName, string filePath, bool isdelete) : this(fileName, filePath, "Application/octet-stream", isdelete) { }
        public FileContentResultEx(string fileName, string filePath, string contentType) : this(fileName, filePath, contentType, false) { }
        public FileContentResultEx(string fileName, string filePath, string contentType, bool isdelete) : base(contentType)
		{
            // Firefox gets the raw name and any other browser gets it URL-encoded, so "my file"
            // becomes "my+file".
            FileName = HttpContext.Current.Request.Browser.Browser.ToLower() == "firefox" ? fileName : HttpUtility.UrlEncode(fileName);
            FilePath = filePath;
            IsDelete = isdelete;
            IsBytes = false;
        }
        public FileContentResultEx(string fileName, string extension, byte[] datas) : this(fileName, extension, datas, "Application/octet-stream") { }
        public FileContentResultEx(string fileName, string extension, byte[] datas, string contentType) : base(contentType)
		{
            IsBytes = true;
            Datas = datas;
            // The extension is appended after encoding, so "report" with "xlsx" yields
            // "report.xlsx".
            FileName = (HttpContext.Current.Request.Browser.Browser.ToLower() == "firefox" ? fileName : HttpUtility.UrlEncode(fileName)) + "." + extension;
        }
        protected override void WriteFile(System.Web.HttpResponseBase response)
		{
            response.Expires = -1;
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.ClearContent();
            response.ContentType = ContentType;

            if (IsBytes)
            {
                response.AddHeader("Accept-Ranges", "bytes");
                response.AddHeader("Connection", "Keep-Alive");
                response.AddHeader("Content-Disposition", "attachment;filename=" + FileName);
                response.AddHeader("Content-Length", Datas.Length.ToString());

                response.Buffer = false;
                response.BufferOutput = false;

                response.BinaryWrite(Datas);

                response.Flush();
            }
            else
            {
                // FilePath is mapped through Server.MapPath, so it takes a virtual path such as
                // "~/files/a.pdf".
                FileInfo fileInfo = new FileInfo(HttpContext.Current.Server.MapPath(FilePath));
                if (fileInfo.Exists)
                {
                    // The disk file's own extension, including its dot, is appended here, so the
                    // path constructors take a name without an extension.
                    response.AddHeader("Content-Disposition", "attachment;filename=" + FileName + fileInfo.Extension);
                    response.AddHeader("Content-Length", fileInfo.Length.ToString());

                    response.Buffer = true;
                    response.BufferOutput = false;
                    response.WriteFile(FilePath);
                    if (IsDelete)
                    {
                        fileInfo.Delete();
                    }
                    response.End();
                }
                else
                {
                    // A missing file yields a bare 404 with no body and no download headers.
                    response.StatusCode = 404;
                }
            }
        }
	}
}
