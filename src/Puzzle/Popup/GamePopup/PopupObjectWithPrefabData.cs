/*
 * Extends PopupObject so that each popup also loads a GOTracker.PrefabModel for its prefab file,
 * keyed by popup type. Subclasses then find child objects through PrefabInfo.GetValue keys instead
 * of hard-coded names. The Create overloads hide the base ones with new. They fill the same
 * fields, attach the prefab data and parent the object under PopupManager.Obj.
 */
using UnityEngine;
using Puzzle.Global;
using Puzzle.Language;
using NGUI_Extend;

namespace Puzzle.Popup.GamePopup
{
    public class PopupObjectWithPrefabData : PopupObject
    {
        /// <summary>
        /// Set only by the Create overloads here. A component added any other way leaves it null,
        /// and PrefabInfo.GetValue calls in subclasses would then fail.
        /// </summary>
        private GOTracker.PrefabModel prefab_info_;

        public GOTracker.PrefabModel PrefabInfo
        {
            get { return this.prefab_info_; }
        }

        public static new PopupObjectWithPrefabData Create(ePopup type, int id)
        {
            return Create(null, type, id, ePopupButtonType.kNone, string.Empty);
        }

        /// <summary>
        /// Builds a plain PopupObjectWithPrefabData, not a subclass, and plays the open-popup
        /// sound. The generic overload below plays no sound.
        /// </summary>
        public static new PopupObjectWithPrefabData Create(PopupObject parent_popup, ePopup type, int id, ePopupButtonType btn_type, string ment)
        {
            GameObject go = new GameObject(type.ToString());
            PopupObjectWithPrefabData po = Common.GO.AddComponent<PopupObjectWithPrefabData>(go) as PopupObjectWithPrefabData;
            po.id_ = id;
            po.type_ = type;
            po.ment_ = ment;
            po.btn_type_ = btn_type;
            po.parent_popup_ = parent_popup;
            // The file name comes from GetPopupPrefabFileName. Types without a mapping pass an
            // empty string to LoadForFile.
            po.prefab_info_ = GOTracker.PrefabModel.LoadForFile(GetPopupPrefabFileName(type));
            Common.GO.SetFamily(PopupManager.Obj, go);
            SoundManager.Inst.Play(eSndEfm.kOpenPopup);
            return po;
        }

        /// <summary>
        /// T must derive from PopupObjectWithPrefabData. Otherwise the as cast yields null and the
        /// next line throws. Adding T lets the subclass's own Start run and build its UI.
        /// </summary>
        public static new PopupObjectWithPrefabData Create<T>(PopupObject parent_popup, ePopup type, int id, string ment) where T : Component
        {
            GameObject go = new GameObject(type.ToString());
            PopupObjectWithPrefabData po = go.AddComponent<T>() as PopupObjectWithPrefabData;
            po.id_ = id;
            po.type_ = type;
            po.ment_ = ment;
            po.btn_type_ = ePopupButtonType.kNone;
            po.parent_popup_ = parent_popup;
            po.prefab_info_ = GOTracker.PrefabModel.LoadForFile(GetPopupPrefabFileName(type));
            Common.GO.SetFamily(PopupManager.Obj, go);
            return po;
        }
    }
}
