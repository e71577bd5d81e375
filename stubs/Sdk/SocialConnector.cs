// Stand-in for the SocialConnector share plugin: records each post (service, text, url, image path);
// nothing is shared.
using System.Collections.Generic;

public static class SocialConnector
{
    // The order matters: the game indexes its per-service texts by these values.
    public enum ServiceType { Twitter = 0, Facebook = 1, Line = 2 }

    public class Post
    {
        public ServiceType type;
        public string text, url, imagePath;
    }

    public static readonly List<Post> posts = new List<Post>();
    public static void PostMessage(ServiceType type, string text, string url, string imagePath)
    {
        posts.Add(new Post { type = type, text = text, url = url, imagePath = imagePath });
    }
}
