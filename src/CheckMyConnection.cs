using UnityEngine;
using System.Net;
using System.IO;
public class CheckMyConnection : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Returns at most the first 80 characters of the response body, or an empty string for a
	/// non-2xx status or any exception. The request is synchronous and blocks the caller.
	/// </summary>
	static public string GetHtmlFromUri (string resource)
	{
		string html = string.Empty;

		try {
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create (resource);
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse ()) {
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess) {
					using (StreamReader reader = new StreamReader (resp.GetResponseStream ())) {
					//We are limiting the array to 80 so we don't have
					//to parse the entire html document feel free to 
					//adjust (probably stay under 300)
						char[] cs = new char[80];
						// Read may return fewer than 80 characters; only count characters are
						// copied.
						int count = reader.Read (cs, 0, cs.Length);
						for (int i = 0; i < count; i++) {
							html += cs[i];
						}
					}
				}
			}
		} catch {
			return "";
		}
		return html;
	}
}
