/*
 * Holds store rating, more-games, cross-promotion and social page addresses as static strings.
 * Most have iOS and Android variants, but cross-promotion has only an Android entry.
 */
using UnityEngine;

namespace ELNOVO.Global
{
    public class URLs {
        public static string RATE_IOS = "https://store.example/apps/rate-ios";
        public static string RATE_AND = "https://store.example/apps/rate-android";

        public static string MORE_GAME_IOS = "https://store.example/apps/more-ios";
        public static string MORE_GAME_AND = "https://store.example/apps/more-android";

        public static string CROSS_GAME_AND = "https://store.example/apps/cross-android";

        public static string FACEBOOK = "https://social.example/game-studio";
    }
}
