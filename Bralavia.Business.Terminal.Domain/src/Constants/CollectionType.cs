namespace Bralavia.Business.Terminal.Domain.Constants
{
    /// <summary>
    /// Collection types stored in te_collection_type.
    /// </summary>
    public enum CollectionType
    {
        MANUAL = 1
    }
}
