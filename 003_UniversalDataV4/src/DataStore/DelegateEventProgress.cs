namespace UniversalDataV4.DataStore
{
    /// <summary>
    /// Progress of a data store operation
    /// </summary>
    public delegate void DelegateEventProgress(int item, int items);
}
