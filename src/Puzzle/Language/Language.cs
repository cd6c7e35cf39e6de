/*
 * Keeps the active language and the fonts loaded for it, behind a single lazily created instance.
 * The constructor applies the language saved in NewUserData, and ChangeLanguage checks it against
 * the language table, where any row that is missing or hidden falls back to en. It then loads that
 * row's fonts from Resources into dynamic_font_, which DynamicFont reads. The remaining methods
 * adjust NGUI labels' outline effect, which is applied only for ko.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using Puzzle.Global;
using Puzzle.Model;

namespace Puzzle.Language
{
    public class Language
    {
        eLanguageType type_;
        /// <summary>
        /// Filled by AddDownloadFont; Dictionary.Add throws if the same name is added twice.
        /// </summary>
        private Dictionary<string, UIFont> fonts_ = new Dictionary<string, UIFont>();
        /// <summary>
        /// Index 0 holds the row's main font, and index 1 holds the sub font for en only.
        /// </summary>
        private List<UIFont> dynamic_font_ = new List<UIFont>();

        /// <summary>
        /// Re-checks the stored language on every read, so a language hidden in the table after
        /// selection turns into en here and is written back.
        /// </summary>
        public eLanguageType Type
        {
            get {
                type_ = CheckUseLanguage(type_);
                return type_;
            }
        }

        static private Language inst_;

        public Language()
        {
            ChangeLanguage((eLanguageType)NewUserData.Language);
        }

        public void AddDownloadFont(string name, UIFont font)
        {
            fonts_.Add(name, (UIFont)font);
        }

        /// <summary>
        /// With one font loaded, that font is returned for any name. Otherwise the font whose name
        /// matches is returned, then the first font, and null if none are loaded.
        /// </summary>
        public UIFont DynamicFont(string name)
        {
            if (dynamic_font_.Count == 1)
            {
                return dynamic_font_[0];
            }

            for (int i = 0; i < dynamic_font_.Count; ++i)
            {
                if (dynamic_font_[i] != null && dynamic_font_[i].name == name)
                {
                    return dynamic_font_[i];
                }
            }

            for (int i = 0; i < dynamic_font_.Count; ++i)
            {
                if (dynamic_font_[i].name == name)
                {
                    return dynamic_font_[i];
                }
            }

            if (dynamic_font_.Count > 0)
            {
                return dynamic_font_[0];
            }
            return null;
        }

        static public Language Inst
        {
            get
            {
                if (inst_ == null) inst_ = new Language();
                return inst_;
            }
        }

        public bool IsFont(eLanguageType type) {
            switch (type)
            {
                default:
                    return true;
            }
        }

        public void ChangeLanguage(eLanguageType type)
        {
            // The Count check makes the first call load fonts even when type equals type_'s
            // default value.
            if (type_ == type && dynamic_font_.Count > 0) return;
            type_ = CheckUseLanguage(type);

            dynamic_font_.Clear();

            // Uses the same key rule as CheckUseLanguage: the enum value plus 1100000.
            ModelLanguage_Data.Data data = NewDataManager.LanguageData.Get((int)type_ + 1100000);

            switch (type_)
            {
                case eLanguageType.en:
                    dynamic_font_.Add(Resources.Load("UI/fonts/" + data.font_main_, typeof(UIFont)) as UIFont);
                    dynamic_font_.Add(Resources.Load("UI/fonts/" + data.font_sub_, typeof(UIFont)) as UIFont);
                    break;
                default:
                    dynamic_font_.Add(Resources.Load("UI/fonts/" + data.font_main_, typeof(UIFont)) as UIFont);
                    break;
            }
        }

        /// <summary>
        /// A type with value 3 matches row 1100003 and is kept only if is_visible_ is nonzero; a
        /// missing row also yields en.
        /// </summary>
        static public eLanguageType CheckUseLanguage(eLanguageType type)
        {
            List<ModelLanguage_Data.Data> datas = NewDataManager.LanguageData.datas;

            foreach (ModelLanguage_Data.Data data in datas) {
                if ((int)type + 1100000 == data.id_) {
                    if (data.is_visible_ == 0) {
                        return eLanguageType.en;
                    } else {
                        return type;
                    }
                }
            }
            return eLanguageType.en;
        }

        /// <summary>
        /// Every case other than ko with a shadow clears the effect, so a label reused across
        /// languages loses its outline.
        /// </summary>
        public void SettingFont(UILabel label, bool is_shadow)
        {
            if (type_ == eLanguageType.ko && is_shadow)
            {
                label.effectDistance = new Vector2(2, 2);
                label.effectStyle = UILabel.Effect.Outline;
            } else
            {
                label.effectStyle = UILabel.Effect.None;
            }
        }

        public void SettingShadowFont(UILabel label)
        {
            if (type_ == eLanguageType.ko)
            {
                label.effectStyle = UILabel.Effect.Outline;
                label.effectDistance = new Vector2(2, 2);
                // The anchors are detached so they don't reposition the label and override the
                // localPosition set below.
                label.leftAnchor.target = null;
                label.rightAnchor.target = null;
                label.bottomAnchor.target = null;
                label.topAnchor.target = null;
                // The division is by integers, so fontSize 24 gives a y offset of -2.
                label.transform.localPosition = new Vector3(0, label.fontSize / -10);
            } else
            {
                label.effectStyle = UILabel.Effect.None;
            }
        }

        public Color GetFontColor(UILabel label)
        {
            // Builds a new Color from the label's four components.
            return new Color(label.color.r, label.color.g, label.color.b, label.color.a);
        }

        /// <summary>
        /// 폰트 외곽선 색상 변경
        /// </summary>
        public void SetFontOutlineColor(UILabel label, Color color)
        {
            // Only the effect color changes; effectStyle stays as SettingFont or SettingShadowFont
            // left it.
            label.effectColor = color;
        }
    }
}
