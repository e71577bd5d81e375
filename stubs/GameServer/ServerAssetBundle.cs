// Game server stand-in: asset bundles. The bundles are the files <dataFolder>/bundles/<name>.unity3d
// (a name may hold folders). asset_bundle/get_assetbundle_datas lists them, each entry a JSON string
// {mAbName, mVer (the file's write time, unix seconds), mIsEncrypt false, mHashKey ""}, with this
// server as aws_ab_url; GET asset_bundles/android/<name>.unity3d serves the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class Server
    {
        void RegisterAssetBundle()
        {
            string folder = DataPath("bundles");
            RouteFiles("asset_bundles/android/", folder);
            Route("asset_bundle/get_assetbundle_datas", r =>
            {
                var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.unity3d", SearchOption.AllDirectories) : new string[0];
                var list = files.OrderBy(f => f).Select(f => JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["mAbName"] = Path.GetRelativePath(folder, f).Replace('\\', '/').Replace(".unity3d", ""),
                    ["mVer"] = (int)new DateTimeOffset(File.GetLastWriteTimeUtc(f)).ToUnixTimeSeconds(),
                    ["mIsEncrypt"] = false,
                    ["mHashKey"] = "",
                })).ToArray();
                return Success(new Dictionary<string, object>
                {
                    ["assetbundle_datas"] = list, ["aws_ab_url"] = Url, ["aws_dev_ab_url"] = Url, ["test_ab_url"] = Url,
                });
            });
        }
    }
}
