/*
 * Internal sound clip indices numbered 0 to 28 without gaps. They are grouped as wins, losses,
 * game start, music and online.
 */
using Ralvirex.UI;

namespace Ralvirex
{
    enum SoundType : int
    {
        win_big_1 = 0,
        win_big_2 = 1,
        win_big_3 = 2,
        win_big_4 = 3,
        win_big_5 = 4,
        win_middle_1 = 5,
        win_middle_2 = 6,
        win_middle_3 = 7,
        win_normal_1 = 8,
        win_normal_2 = 9,
        win_normal_3 = 10,

        /// <summary>
        /// Normal losses span 11 to 18, eight clips, and follow the eleven win clips numbered 0 to
        /// 10.
        /// </summary>
        lose_normal_1 = 11,
        lose_normal_2 = 12,
        lose_normal_3 = 13,
        lose_normal_4 = 14,
        lose_normal_5 = 15,
        lose_normal_6 = 16,
        lose_normal_7 = 17,
        lose_normal_8 = 18,

        lose_big_1 = 19,
        lose_big_2 = 20,
        lose_big_3 = 21,
        lose_big_4 = 22,
        lose_big_5 = 23,
        lose_big_6 = 24,

        start_game_1 = 25,
        start_game_2 = 26,

        music_1 = 27,

        online_1 = 28
    }

}
