/*
 * Lists the kinds of change a partition can be marked with.
 */
namespace SolsticeRestApi.Models;

public enum PartitionState
{
    Unchanged,
    Add,
    Delete,
    ConfigurationChanged,
    StateChanged_NoUpdate,
    StateChanged_Update,
    LimitedScopeUpdate
}
