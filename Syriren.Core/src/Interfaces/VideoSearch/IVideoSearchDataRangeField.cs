namespace Syriren.Core.Interfaces.VideoSearch
{
    /// <summary>
    /// A search field with an inclusive range, read and written in its XML (XSD lexical) form.
    /// </summary>
    public interface IVideoSearchDataRangeField
    {
        string MinInclusiveToString();
        string MaxInclusiveToString();
        void SetMinInclusiveFromString(string value);
        void SetMaxInclusiveFromString(string value);
    }
}
