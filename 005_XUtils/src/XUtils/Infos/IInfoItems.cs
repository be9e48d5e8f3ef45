namespace XUtils.Infos
{
    /// <summary>
    /// Extra application items (InfoApp.Items)
    /// </summary>
    public interface IInfoItems
    {
    }
}
