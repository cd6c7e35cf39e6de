/*
 * Describes one board slot for serialization and cloning: its slot type, a list of attributes,
 * tower direction and cooldowns, elevator and animal flags, and portal links. SetAttr treats kNone
 * as an exclusive marker, so the list holds either kNone alone or real attributes without repeats;
 * the constructor taking attributes copies them unchecked. IsTileLocatableSlotType combines the
 * static type and attribute checks to decide whether a tile may sit here, and Clone deep-copies
 * every list and dictionary.
 */
using MatchThree;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Puzzle.Model
{
    [Serializable]
    public class InfoSlot : ICloneable
    {
        public eSlotType type_;
        public List<eSlotAttr> attrs_ = new List<eSlotAttr>();
        public eDir dir_tower_ = eDir.kLeft;
        public int cooltime_tower_ = 1;
        public int first_cooltime_tower_ = 1;
        public bool elevator_state_ = false;
        public bool is_animalable_;

        /// <summary>
        /// Both portal dictionaries store each index as its own value, so they act as sets of slot
        /// indices.
        /// </summary>
        public Dictionary<int, int> portal_link_out_to_in_ = new Dictionary<int, int>();
        public Dictionary<int, int> portal_link_in_to_out_ = new Dictionary<int, int>();

        public InfoSlot()
        {
        }

        public InfoSlot(eSlotType type)
        {
            Init(type);
        }

        public InfoSlot(eSlotType type, params eSlotAttr[] attrs)
        {
            Init(type, attrs);
        }

        public object Clone()
        {
            // The parameterless constructor leaves attrs_ empty, so the copy holds exactly the
            // source's attributes in order.
            InfoSlot new_slot = new InfoSlot();
            new_slot.type_ = type_;

            foreach (eSlotAttr attr in attrs_)
                new_slot.attrs_.Add(attr);

            new_slot.dir_tower_ = dir_tower_;
            new_slot.cooltime_tower_ = cooltime_tower_;
            new_slot.first_cooltime_tower_ = first_cooltime_tower_;
            new_slot.elevator_state_ = elevator_state_;
            new_slot.is_animalable_ = is_animalable_;

            foreach (KeyValuePair<int, int> kv in portal_link_out_to_in_)
                new_slot.portal_link_out_to_in_.Add(kv.Key, kv.Value);

            foreach (KeyValuePair<int, int> kv in portal_link_in_to_out_)
                new_slot.AddPortalLinkInToOut(kv.Key);

            return new_slot;
        }

        protected void Init(eSlotType type)
        {
            type_ = type;
            // Resets the list to the single kNone entry; the attribute overload instead copies its
            // arguments verbatim, duplicates and kNone included, and leaves the list empty when
            // none are given.
            SetAttr(eSlotAttr.kNone);
            dir_tower_ = eDir.kLeft;
            cooltime_tower_ = 1;
            first_cooltime_tower_ = 1;
        }

        protected void Init(eSlotType type, params eSlotAttr[] attrs)
        {
            type_ = type;

            attrs_.Clear();
            foreach (eSlotAttr attr in attrs)
                attrs_.Add(attr);

            dir_tower_ = eDir.kLeft;
            cooltime_tower_ = 1;
            first_cooltime_tower_ = 1;
        }

        public void SetType(eSlotType type)
        {
            Debug.Log(type.ToString());
            type_ = type;
        }

        /// <summary>
        /// This hides object.GetType only where the static type is InfoSlot; a call through an
        /// object or interface reference still returns the runtime type.
        /// </summary>
        public eSlotType GetType()
        {
            return type_;
        }

        public void SetAttr(eSlotAttr attr)
        {
            // Example: [kNone] with SetAttr(kRock1) becomes [kRock1], a second SetAttr(kRock1)
            // changes nothing, and SetAttr(kNone) returns it to [kNone].
            if (attr == eSlotAttr.kNone)
            {
                attrs_.Clear();
                attrs_.Add(attr);
            }
            else
            {
                if (attrs_.Contains(eSlotAttr.kNone))
                    attrs_.Remove(eSlotAttr.kNone);

                if (attrs_.Contains(attr) == false)
                    attrs_.Add(attr);
            }
        }

        public void DisableAttr(eSlotAttr attr)
        {
            if (attrs_.Contains(attr))
                attrs_.Remove(attr);
        }

        public eSlotAttr[] GetAttrs()
        {
            return attrs_.ToArray();
        }

        public bool IsActiveAttr(eSlotAttr attr)
        {
            return attrs_.Contains(attr);
        }

        public bool IsTileLocatableSlotType()
        {
            // attr 에 타일이 위치할 수 없는 것이 있으면 타일 생성 X
            // all attr == 타일 생성 가능
            bool tile_locatable = true;
            // Example: kEmpty with [kNone] or an empty list is locatable, kEmpty with [kRock1] is
            // not, and any type other than kEmpty, kRescuePoint or kEntryPoint is not, whatever
            // its attributes.
            if (IsTileLocatable(type_))
            {
                for (int i = 0; i < attrs_.Count; ++i)
                {
                    if (!IsTileLocatable(attrs_[i]))
                    {
                        tile_locatable = false;
                        break;
                    }
                }
            }
            else
            {
                tile_locatable = false;
            }

            return tile_locatable;
        }

        public bool IsTowerType()
        {
            return type_ == eSlotType.kTowerIce || type_ == eSlotType.kTowerRainbow;
        }

        public void AddPortalLinkOutToIn(int idx)
        {
            if (!portal_link_out_to_in_.ContainsKey(idx))
            {
                Debug.Log("add link out to in : " + idx + "\n");
                // Duplicates are ignored without a message, unlike the remove methods, which log a
                // warning when the index is absent.
                portal_link_out_to_in_.Add(idx, idx);
            }
        }

        public void RemovePortalLinkOutToIn(int idx)
        {
            if (portal_link_out_to_in_.ContainsKey(idx))
            {
                Debug.LogWarning("remove out to in : " + idx + "\n");
                portal_link_out_to_in_.Remove(idx);
            }
            else
            {
                Debug.LogWarning("not contains out to in : " + idx + "\n");
            }
        }

        /// <summary>
        /// Keeps at most one inbound link: adding replaces any existing one.
        /// </summary>
        public void AddPortalLinkInToOut(int idx)
        {
            // must link one !
            if (portal_link_in_to_out_.Count > 0)
                portal_link_in_to_out_.Clear();

            portal_link_in_to_out_.Add(idx, idx);
        }

        public void RemovePortalLinkInToOut(int idx)
        {
            if (portal_link_in_to_out_.ContainsKey(idx))
            {
                Debug.LogWarning("remove in to out : " + idx + "\n");
                portal_link_in_to_out_.Remove(idx);
            }
            else
            {
                Debug.LogWarning("not contains in to out : " + idx + "\n");
            }
        }

        public static bool IsTileLocatable(eSlotType type)
        {
            switch (type)
            {
                case eSlotType.kEmpty:
                case eSlotType.kRescuePoint:
                case eSlotType.kEntryPoint:
                    return true;
            }
            return false;
        }

        public static bool IsTileLocatable(eSlotAttr attr)
        {
            switch (attr)
            {
                case eSlotAttr.kRock1:
                case eSlotAttr.kRock2:
                case eSlotAttr.kRock3:
                case eSlotAttr.kDarkBreedable:
                case eSlotAttr.kDarkMovable:
                case eSlotAttr.kDarkMovableStunned:
                case eSlotAttr.kArmadillo:
                case eSlotAttr.kRock4:
                case eSlotAttr.kRock5:
                    return false;
            }
            return true;
        }

        public bool[] GetSlotAttrEnableBuffer()
        {
            int max_cnt = 15;
            // Indexed by each attribute's integer value, so every attribute in the list must be
            // below 15 or the write throws; an empty list sets only the kNone flag.
            bool[] buffer = new bool[max_cnt];
            if (attrs_.Count == 0)
            {
                buffer[(int)eSlotAttr.kNone] = true;
                return buffer;
            }

            foreach (eSlotAttr attr in attrs_)
                buffer[(int)attr] = true;

            return buffer;
        }
    };
}
