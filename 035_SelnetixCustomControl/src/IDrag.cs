/*
 * Contract exposing a DragControl and a data record, plus Register and UnResiter calls.
 */
using Selnetix.Comm;

namespace Selnetix.CustomControl
{
    public interface IDrag
    {
        DragControl DragCtr { get; }

        BaseNotifyPropertyChanged DataRecord { get; }

        void Register();

        void UnResiter();
    }
}
