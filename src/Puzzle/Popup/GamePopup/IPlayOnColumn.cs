/*
 * An internal contract whose implementers expose a single Release method.
 */
namespace Puzzle.Popup.GamePopup{
    interface IPlayOnColumn
    {
        void Release();
    }
}
