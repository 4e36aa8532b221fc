/// <summary>
/// Extension helpers on JSONObject set, clear and read an isError flag, return the error message
/// only while that flag is set, and fetch an atlas and sprite name pair.
/// </summary>
public static class JSONObjectExtensions
{
	public static bool IsError(this JSONObject json)
	{
		return json.GetBool("isError", false);
	}

	public static (string, string) GetAtlasAndSprite(this JSONObject json, string fieldName)
	{
		// Both names come back null when the field is absent.
		string atlasName = json.GetField(fieldName)?.GetString("atlas", null);
		string spriteName = json.GetField(fieldName)?.GetString("sprite", null);

		return (atlasName, spriteName);
	}

	public static void SetIsError(this JSONObject json, bool status = true)
	{
		if (status)
		{
			json.SetField("isError", true);
			return;
		}
		// Clearing removes the key, so IsError falls back to false.
		json.RemoveField("isError");
	}
	public static string GetErrorMessage(this JSONObject json)
	{
		if (!json.IsError())
			return string.Empty;
		return json.GetString("error", "");
	}
}
