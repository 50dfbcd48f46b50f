/*
 * One mail attachment: file name, raw bytes and MIME type.
 */
using System;

namespace TellaLin.Dao.Mails
{
    public interface IMailAttachement
    {
        string FileName { get; set; }
        Byte[] Content { get; set; }
        string MimeType { get; set; }
    }
}
