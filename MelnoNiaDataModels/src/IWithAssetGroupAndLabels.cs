/*
 * Implementers expose a settable label list and group id, plus a read-only serial number.
 */
using System.Collections.Generic;

namespace MelnoNia.DataModels
{
    public interface IWithAssetGroupAndLabels
    {
        List<string> Labels { get; set; }

        string AssetGroupId { get; set; }

        string SerialNumber { get; }
    }
}
