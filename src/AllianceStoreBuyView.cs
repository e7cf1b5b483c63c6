/*
 * Shows the purchase dialog for one alliance store item. The map must carry the item under "asi"
 * and an int "page_state". The icon, name and description are always filled in. The page state
 * then picks which page shows, which balance it compares against the price, and which quantity box
 * it uses.
 */
using System.Collections;
using UnityEngine;

public class AllianceStoreBuyView : WindowBaseView
{
    UIPlayTween m_play_tween;

    public override void view_init(Hashtable map)
    {
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open(Hashtable map)
    {
        AllianceStoreItem asi = (AllianceStoreItem)map["asi"];
        // A missing "page_state" unboxes null and throws.
        int page_state = (int)map["page_state"];
        m_ui_container[m_trans].active = true;
        if (m_play_tween != null) m_play_tween.Play(true);
        m_ui_container["item_icon"].icon = asi.m_icon_name;
        m_ui_container["item_name_lb"].text = asi.m_name;
        m_ui_container["item_desc_lb"].text = asi.m_desc;
        // page_state 0 is the leaders' purchase from the catalog, paid from alliance funds;
        // 1 is a member's purchase from the store, paid with loyalty.
        if (page_state == 0)
        {
            UITransform page = m_ui_container["page_root"]["manage_page"];
            page.SetTab();
            page["price_lb"].text = Util.LongValueToCommaString(asi.m_price);
            // On the leaders' page, the balance shown is the alliance's m_cur_loyalty.
            page["own_lb"].text = Util.LongValueToCommaString(AllianceModel.GetSelfAlliance().m_cur_loyalty);
            // The quantity box goes back to 1 every time the dialog opens.
            page["manage_desc"].input.value = "1";
        }
        else
        {
            UITransform page = m_ui_container["page_root"]["member_page"];
            page.SetTab();
            page["price_lb"].text = Util.LongValueToCommaString(asi.m_price);
            // On the member page, the balance shown is the player's own m_cur_loyalty.
            page["own_lb"].text = Util.LongValueToCommaString(PlayerModel.GetSelfPlayerDetail().m_cur_loyalty);
            // The member quantity box also goes back to 1 on each open.
            page["member_desc"].input.value = "1";
        }
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        m_ui_container[m_trans].active = false;
        yield break;
    }
}
