/*
 * Static helpers that parse Facebook Graph JSON responses with MiniJSON into strings and lists,
 * and open the Facebook feed dialog to share a car picture or a race score. Each parser
 * deserializes the raw response itself, and Get is the shared key lookup behind GetID and
 * GetUploadPhotoURL.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;

public class FBUtil
{
    public static string GetUserName(string response)
    {
        var dict = Json.Deserialize(response) as Dictionary<string, object>;
        // Returns null when the name key is absent; any value present is turned into text with
        // ToString.
        return dict.ContainsKey("name") ? dict["name"].ToString() : null;
    }

    public static List<object> DeserializeScores(string response)
    {
        var dict = Json.Deserialize(response) as Dictionary<string, object>;
        object scoresData;
        List<object> scores = new List<object>();
        // Falls back to an empty list when there is no data key, so callers can iterate without a
        // null check.
        if (dict.TryGetValue("data", out scoresData))
        {
            scores = (List<object>)scoresData;
        }
        return scores;
    }

    public static List<object> DeserializeJSONFriends(string response)
    {
        var dict = Json.Deserialize(response) as Dictionary<string, object>;
        object friends;
        List<object> friendsData = new List<object>();
        if (dict.TryGetValue("friends", out friends))
        {
            // The friend list sits one level down, under friends.data.
            friendsData = (List<object>)(((Dictionary<string, object>)friends)["data"]);
        }
        return friendsData;
    }

    public static string DeserializePictureURLString(string response)
    {
        return DeserializePictureURLObject(Json.Deserialize(response));
    }

    public static string DeserializePictureURLObject(object pictureObj)
    {
        // Expects the picture object shaped as data containing url; a missing url yields null.
        var dict = (Dictionary<string, object>)(((Dictionary<string, object>)pictureObj)["data"]);
        object picURLobj = null;
        if (dict.TryGetValue("url", out picURLobj))
        {
            return (string)picURLobj;
        }

        return null;
    }

    public static string GetUploadPhotoURL(string response)
    {
        return Get(response, "source");
    }

    public static string GetID(string response)
    {
        return Get(response, "id");
    }

    public static void ShareFBCar(string imageURL)
    {
        FB.Feed(
            linkDescription: Localization.Get("LinkCaptionKey"),
            picture: imageURL,
            linkName: Localization.Get("LinkNameKey"),
            link: "https://share.example/game"
        );
    }

    public static void ShareResult(int points)
    {
        const string photoURL = "https://images.example/share.png";

        string caption = Localization.Get("ShareCaptionKey");
        // The localized caption is a format string whose {0} receives the points, e.g. 1500.
        caption = string.Format(caption, points);
        string description = Localization.Get("ShareDescriptionKey");

        FB.Feed(
            linkDescription: description,
            linkCaption: "",
            picture: photoURL,
            linkName: caption,
            link: "https://share.example/game"
        );
    }

    public static string Get(string response, string key)
    {
        var dict = Json.Deserialize(response) as Dictionary<string, object>;
        // Null also covers a response that isn't a JSON object, because the as cast then yields
        // null.
        if (dict == null || !dict.ContainsKey(key))
        {
            return null;
        }

        return dict[key].ToString();
    }
}
