/// <summary>
/// 统计事件的一个参数：名字和值（数字、文字、布尔或枚举）。
/// </summary>
public class ZENVETOAnalyticsParameter
{
    public string Name;
    public object Value;

    /// <summary>
    /// The value is kept as given; LogAppEvent later decides whether it goes as a number or as
    /// text.
    /// </summary>
    public ZENVETOAnalyticsParameter(string name, object value)
    {
        Name = name;
        Value = value;
    }
}
