// Game server stand-in: the house-ad lists. Ads never fill: ad/index, ad/get_pure_advertisement and
// ad/get_banner_pure_advertisement answer empty lists.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        void RegisterAd()
        {
            Route("ad/index", r => Success(new Dictionary<string, object> { ["ad_list"] = new string[0] }));
            Route("ad/get_pure_advertisement", r => Success(new Dictionary<string, object> { ["pure_ad_data"] = "" }));
            Route("ad/get_banner_pure_advertisement", r => Success(new Dictionary<string, object> { ["pure_banner_ad_datas"] = new string[0] }));
        }
    }
}
