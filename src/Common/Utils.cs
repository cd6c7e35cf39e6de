using UnityEngine;

namespace Common
{
	public class Utils
	{
		/**
		 * @desc : place 자리부터 아래로 count 자리의 숫자를 반환한다.
		 * For example GetDigits(2105003, 10000, 2) reads the ten-thousands and thousands digits
		 * and gives 5; GetDigits(20103205, 10, 2) gives 5.
		 */
		public static int GetDigits(int value, int place, int count)
		{
			int lowest = place;
			int range = 1;
			for (int i = 1; i < count; ++i)
			{
				lowest /= 10;
			}
			for (int i = 0; i < count; ++i)
			{
				range *= 10;
			}
			if (lowest < 1)
			{
				lowest = 1;
			}
			return (value / lowest) % range;
		}

		/**
		 * @desc : 세 자리마다 콤마를 넣는다. 1234567 gives "1,234,567".
		 */
		public static string GetThreeDigitCommaStringFormat(int value)
		{
			return value.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
		}

		/**
		 * @desc : 초를 HH:MM:SS 형식으로. 3725 gives "01:02:05"; negative seconds count as 0.
		 */
		public static string GetDateTimeTextFormatForHHMMSS(int seconds)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			int hh = seconds / 3600;
			int mm = (seconds % 3600) / 60;
			int ss = seconds % 60;
			return string.Format("{0:00}:{1:00}:{2:00}", hh, mm, ss);
		}

		public static void OpenURL(string url)
		{
			Application.OpenURL(url);
		}
	}
}
