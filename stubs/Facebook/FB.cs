// Stand-in for the Facebook SDK (a sign-in and sharing service, not rebuilt): login always
// succeeds, the Graph API answers "/me" from the account in fb-account.json, and a feed post is
// written to the player log.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public delegate void FacebookDelegate(FBResult result);

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public string Error, Text;
}

public static class FB
{
	public static bool IsInitialized, IsLoggedIn;

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		callback(new FBResult { Text = "" });
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	/// <summary>
	/// Answers "/me?fields=a,b" with those fields of the signed-in account.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		string[] parts = query.Split('?');
		if (!IsLoggedIn || parts[0] != "/me")
		{
			callback(new FBResult { Error = "not found: " + query });
			return;
		}
		JsonNode account = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Facebook", "fb-account.json")));
		JsonObject answer = new JsonObject();
		foreach (string field in parts.Length > 1 ? parts[1].Replace("fields=", "").Split(',') : new[] { "id", "name" })
		{
			answer[field] = account[field]?.DeepClone();
		}
		callback(new FBResult { Text = answer.ToJsonString() });
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Debug.Log("feed post by " + toId + ": " + linkName + " | " + linkCaption + " | " + linkDescription + " | " + link);
		callback(new FBResult { Text = "" });
	}
}
