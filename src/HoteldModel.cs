

/// <summary>
/// Fills a hotel brief whose march speed rate is buff 66's total divided by 100.
/// </summary>
public class HoteldModel {
    public HoteldModel() {

    }
    public static HotelBrief GetHotelBrief() {
        HotelBrief brief = new HotelBrief();
        brief.m_march_speed_rate = BuffModel.GetTotalBuff(66) / 100.0f;
        return brief;
    }
}
