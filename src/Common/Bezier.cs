/*
 * Moves a point along a cubic Bezier curve defined by the first four points of a path, advancing
 * the curve parameter by a fixed amount on each Update until it reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common
{
	public class Bezier
	{
		bool is_end_;
		float move_value_;
		float move_amount_;

		Vector3 pos_;


        List<Vector3> move_path_ = new List<Vector3>();
        /// <summary>
        /// The path needs at least four points, since Update reads indices 0 to 3; the position
        /// starts at the first point.
        /// </summary>
        public Bezier(float move_amount, List<Vector3> move_path)
		{
            move_amount_ = move_amount;
			move_path_ = move_path;

			this.pos_ = move_path_[0];
			this.is_end_ = false;
		}

		public float MoveValue
		{
			get { return move_value_; }
		}

		public Vector3 Pos
		{
			get { return pos_; }
		}

		Vector3 Calculate(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
		{
			float omt = 1 - t;
			// omt_2 holds t squared and t2 holds t cubed; the four terms weight p0 to p3 by
			// (1-t)³, 3(1-t)²t, 3(1-t)t² and t³.
			float omt_2 = t * t;
			float omt2 = omt * omt;
			float omt3 = omt2 * omt;
			float t2 = omt_2 * t;
			Vector3 temp = omt3 * p0;
			temp += 3 * omt2 * t * p1;
			temp += 3 * omt * omt_2 * p2;
			temp += t2 * p3;
			return temp;
		}
		
		public void Update()
		{
			// The position is evaluated before t advances, so with move_amount 0.25 the fifth
			// Update evaluates t = 1.0, the last point, and then sets the end flag.
			this.pos_ = Calculate(move_value_, this.move_path_[0], this.move_path_[1], this.move_path_[2], this.move_path_[3]);

			move_value_ += this.move_amount_;
			if (move_value_ > 1.0f)
			{
				move_value_ = 1.0f;
				is_end_ = true;
			}
		}
		
		public bool IsEnd()
		{
			return is_end_;
		}
	}
}
