/*
 * Lists purchasable gem packs, reads the local purchase log and picks icons by gem amount.
 * GetIapBriefList filters the app's iap config against the products the store reports. It builds
 * each entry through GetIapBrief, which prices it from the store and picks its icon with
 * GetIconByGems, then sorts the list by gems.
 */
using System.Collections.Generic;
using System.IO;

public class IapModel {
    public IapModel() {

    }
    /// <summary>
    /// Only keys set to 1 that the store knows are listed, and a missing config gives an empty
    /// list. Sorting is ascending by gem count, so 600 comes before 1400.
    /// </summary>
    public static List<IapBrief> GetIapBriefList() {
        List<IapBrief> list = new List<IapBrief>();
        JSONObject webConfig = OpData.GetConfigData();
        string appid = Const.APP_ID;
        if(JSONObject.IsValid(webConfig) && webConfig.HasField(appid)) {
            webConfig = webConfig[appid]["iap"];
            for(int i = 0; i < webConfig.keys.Count; i++) {
                if(webConfig[webConfig.keys[i]].l == 1 && IapUtil.HasProduct(webConfig.keys[i])) {
                    IapBrief temp_brief = IapModel.GetIapBrief(webConfig.keys[i], i);
                    list.Add(temp_brief);
                }
            }
        }
        list.Sort((x, y) => {
            return x.m_gems.CompareTo(y.m_gems);
        });

        return list;
    }
    /// <summary>
    /// Returns up to n purchase records, newest key first, one line each: with 5 stored entries and
    /// n of 2, it reads entries 4 then 3. A missing file gives an empty string, and an n beyond the
    /// count just stops adding.
    /// </summary>
    public static string GetIapBoughtBrief(int n) {
        string info = string.Empty;
        string local_path = Util.GetPersistentDataPath() + "iap_info.txt";
        if (!File.Exists(local_path)) {
            return string.Empty;
        }
        string byffer = string.Empty;
        byffer = CFileUtil.LoadFile(local_path);       
        // The stored text is decrypted before JSON parsing.
        byffer = ExternalLib.DecryptString(byffer);
        JSONObject local_iap = new JSONObject(byffer);
        for (int i = 0; i < n; i++) {
            if (local_iap.keys.Count - i > 0) {
                JSONObject entry = local_iap[local_iap.keys.Count - 1 - i];
                info += "time:" + entry["game_time"];
                info += ",gem:" + entry["gem_num"];
                info += ",trans_id:" + entry["transaction_id"];
                info += ",product:" + entry["product_id"];
                info += ",project:" + entry["project_id"] + "\n";
            }
        }
        return info;
    }
    public static IapBrief GetIapBrief(string key, int i) {
        IapBrief brief = new IapBrief();
        brief.m_key = key;
        // Without a valid store product list, the pack shows 0 gems and no price, and
        // GetIconByGems then returns the icon for index -1.
        if(IapUtil.IsProductListValid()) {
            brief.m_gems = IapUtil.GetGemByProductId(brief.m_key);
            brief.m_price = IapUtil.GetProductById(brief.m_key).formattedPrice;
        }
        else {
            brief.m_gems = 0;
            brief.m_price = string.Empty;
        }
        brief.m_icon_name = GetIconByGems(brief.m_gems);
        return brief;
    }
    /// <summary>
    /// Only the exact gem amounts listed map to icon indexes 0 to 9; any other amount uses index
    /// -1.
    /// </summary>
    public static string GetIconByGems(int gems) {
        int icon_index = 0;
        switch(gems) {
            case 600: {
                    icon_index = 0;
                    break;
                }
            case 660: {
                    icon_index = 1;
                    break;
                }
            case 1400: {
                    icon_index = 2;
                    break;
                }
            case 1540: {
                    icon_index = 3;
                    break;
                }
            case 3000: {
                    icon_index = 4;
                    break;
                }
            case 3300: {
                    icon_index = 5;
                    break;
                }
            case 8000: {
                    icon_index = 6;
                    break;
                }
            case 9600: {
                    icon_index = 7;
                    break;
                }
            case 20000: {
                    icon_index = 8;
                    break;
                }
            case 24000: {
                    icon_index = 9;
                    break;
                }
            default: {
                    icon_index = -1;
                    break;
                }
        }
        return DataUtil.GetIconName(ICON_TYPE.IAP, icon_index);
    }
}
