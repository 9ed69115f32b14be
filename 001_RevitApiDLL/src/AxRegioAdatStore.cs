/*
 * Keeps AxRegioAdat records in a dictionary keyed by each record's FRegioId.
 */
using axData;

namespace RevitApiDLL
{
    public class AxRegioAdatStore : axData.DataDictionary<AxRegioAdat>
    {
        public AxRegioAdatStore() : base(d => d.FRegioId)
        {
        }
    }
}
