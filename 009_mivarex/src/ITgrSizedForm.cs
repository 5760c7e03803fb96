/*
 * Lets a form set and recompute its size and move a dialog to its start position.
 */
namespace mivarex {

    public interface ITgrSizedForm
    {
        void SetFormSize ();
        void ResizeForm ();
        void MoveToStartPositionFormContainerDialog ();
    }
}
