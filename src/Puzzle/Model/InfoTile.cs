/*
 * Holds one tile's serializable state: its type, band flag, bomb countdown, first bomb countdown
 * and rescue animal. Clone copies all five fields into a new instance, and Resetting returns the
 * tile to kNone with no band, a zero countdown and animal kType_1.
 */
using MatchThree;
using System;

namespace Puzzle.Model
{
    [Serializable]
    public class InfoTile : ICloneable
    {
        private eTileType type_;

        private bool is_band_;

        private int bomb_countdown_count_;

		private int first_bomb_countdown_count_;
		
		private eRescueAnimalType rescue_animal_;

        public InfoTile(eTileType type)
        {
            type_ = type;

            // first_bomb_countdown_count_ is not set here and starts at 0.
            is_band_ = false;
            bomb_countdown_count_ = 0;

            rescue_animal_ = eRescueAnimalType.kType_1;
        }

        public bool IsBand
        {
            get { return is_band_; }
            set { is_band_ = value; }
        }

        public int BombCountdownCount
        {
            get { return bomb_countdown_count_; }
            set { bomb_countdown_count_ = value; }
        }
		
		public int FirstBombCountdownCount
        {
            get { return first_bomb_countdown_count_; }
            set { first_bomb_countdown_count_ = value; }
        }

        public eRescueAnimalType RescueAnimalType
        {
            get { return rescue_animal_; }
            set { rescue_animal_ = value; }
        }

        public object Clone()
        {
            InfoTile new_tile = new InfoTile(type_);
            new_tile.type_ = type_;
            new_tile.is_band_ = is_band_;
            new_tile.bomb_countdown_count_ = bomb_countdown_count_;
            new_tile.first_bomb_countdown_count_ = first_bomb_countdown_count_;
            new_tile.rescue_animal_ = rescue_animal_;

            return new_tile;
        }

        public void EnableBand(bool enable)
        {
            // Goes through the IsBand setter, so both paths write the same field.
            IsBand = enable;
        }

        public void SetType(eTileType type)
        {
            type_ = type;
        }

        public eTileType GetType()
        {
            return type_;
        }

        public bool IsFossil()
        {
            // Relies on kFossil_1 to kFossil_6 being consecutive enum values.
            return (type_ >= eTileType.kFossil_1 && type_ <= eTileType.kFossil_6);
        }

        public void Resetting()
        {
            // FirstBombCountdownCount is left as it was, so it survives a reset.
            SetType(eTileType.kNone);

            is_band_ = false;
            bomb_countdown_count_ = 0;
            rescue_animal_ = eRescueAnimalType.kType_1;
        }
    };
}
