using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using MimeKit;

namespace DORREVEX.DF.PythonInterface
{
    public static class HttpUtils
    {
        /// <summary>
        /// One client is shared by all calls, so per-call headers go on the request, not on
        /// DefaultRequestHeaders.
        /// </summary>
        private static readonly HttpClient _Client = new HttpClient();

        /// <summary>
        /// Fetches the url; gives the body as a stream and its length in contentLength.
        /// </summary>
        public static Stream SendSyncRequestToGetStream(string url, string data, EnumHttpMode mode, Encoding encoding,
            ref long contentLength, string cookie, string referer)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (!string.IsNullOrEmpty(cookie))
            {
                // Set on this request only, so concurrent calls do not see each other's cookie.
                request.Headers.Add("Cookie", cookie);
            }
            if (!string.IsNullOrEmpty(referer))
            {
                // new Uri throws on a relative or malformed referer.
                request.Headers.Referrer = new Uri(referer);
            }
            // Send blocks the calling thread.
            using (var response = _Client.Send(request))
            {
                // A non-success status throws before reading; the body is buffered so it outlives
                // the disposed response.
                var body = new MemoryStream();
                response.EnsureSuccessStatusCode().Content.ReadAsStream().CopyTo(body);
                body.Position = 0;
                contentLength = body.Length;
                return body;
            }
        }
    }

    /// <summary>
    /// Reads a mail (MIME) into an ExtMail tree.
    /// </summary>
    public class EmailReader
    {
        /// <summary>
        /// Parses the mail; charset is the encoding for headers without one (null: UTF-8).
        /// </summary>
        public DORREVEX.DF.Utility.ExtMail GetEmail(Stream stream, Encoding charset)
        {
            var options = new ParserOptions();
            if (charset != null)
            {
                options.CharsetEncoding = charset;
            }
            // Only the body tree is converted; the header fields are not carried into ExtMail.
            return ToExtMail(MimeMessage.Load(options, stream).Body);
        }

        private static DORREVEX.DF.Utility.ExtMail ToExtMail(MimeEntity entity)
        {
            var mail = new DORREVEX.DF.Utility.ExtMail();
            // Decoding removes the transfer encoding; a part with null content, or any other
            // entity type, gives an empty node.
            if (entity is MimePart part && part.Content != null)
            {
                mail.ContentStream = new MemoryStream();
                part.Content.DecodeTo(mail.ContentStream);
                mail.ContentStream.Position = 0;
            }
            else if (entity is Multipart multipart)
            {
                foreach (var child in multipart)
                {
                    mail.Entities.Add(ToExtMail(child));
                }
            }
            else if (entity is MessagePart message)
            {
                // An attached message becomes one child: its body.
                mail.Entities.Add(ToExtMail(message.Message.Body));
            }
            return mail;
        }
    }
}
