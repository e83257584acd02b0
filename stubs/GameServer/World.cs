// Stand-in for the game server: the farm's picture frames (UCC pictures uploaded as a form, and removed).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		// "player/seqno" -> MD5 of the picture the frame shows
		public readonly Dictionary<string, string> Pictures = new Dictionary<string, string>();

		// A multipart form as an object: text fields as strings, files as their bytes; null for any other body.
		static JObject Form(HttpListenerRequest request, byte[] body)
		{
			Match boundary = Regex.Match(request.ContentType ?? "", "multipart/form-data; *boundary=\"?([^\";]+)");
			if (!boundary.Success)
				return null;
			Encoding bytes = Encoding.GetEncoding(28591);
			JObject form = new JObject();
			foreach (string part in bytes.GetString(body).Split(new[] { "--" + boundary.Groups[1].Value }, System.StringSplitOptions.None))
			{
				int split = part.IndexOf("\r\n\r\n");
				Match name = Regex.Match(part, "name=\"([^\"]*)\"");
				if (split < 0 || !name.Success)
					continue;
				string value = part.Substring(split + 4, part.Length - split - 4 - (part.EndsWith("\r\n") ? 2 : 0));
				form[name.Groups[1].Value] = part.Substring(0, split).Contains("filename=") ? (JToken)bytes.GetBytes(value) : value;
			}
			return form;
		}

		// The picture is kept only when its MD5 is the one the game sends.
		[Route("uploaduccfile")]
		JObject UploadUcc(Account account, JToken req, HttpListenerContext context)
		{
			byte[] file = (byte[])req["uploaduccfile"] ?? new byte[0];
			string md5 = string.Concat(MD5.Create().ComputeHash(file).Select(b => b.ToString("x2")));
			if (file.Length == 0 || !string.Equals(md5, (string)req["MD5"], System.StringComparison.OrdinalIgnoreCase))
				return new JObject { ["result"] = 1 };
			Pictures[account.PlayerID + "/" + (string)req["seqno"]] = md5;
			return Ok();
		}

		[Route("removeucc")]
		JObject RemoveUcc(Account account, JToken req, HttpListenerContext context)
		{
			Pictures.Remove(account.PlayerID + "/" + (string)req["seqno"]);
			return Ok();
		}
	}
}
