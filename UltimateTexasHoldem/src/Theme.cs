/*
 * Holds, as string constants, the resource names for the game's sounds, its card-back and
 * table-layout images, and one image per poker hand rank.
 */
namespace UltimateTexasHoldem
{
    // The image and sound names that MainPage's parts read, as RedDog keeps its own in its CONSTANTS region.
    public static class Theme
    {
        /// <summary>
        /// Unlike every other entry, this one ends in a dot and names no file, so it reads as a
        /// prefix rather than a complete name.
        /// </summary>
        public const string imageLoc = "UltimateTexasHoldem.Images.JPEG.";
        /// <summary>
        /// The sound names carry an Audio. prefix of their own, while the image names below are
        /// bare file names.
        /// </summary>
        public const string drawSound = "Audio.deal1.wav";
        public const string dealerWonSound = "Audio.dealerwon.mp3";
        public const string playerWonSound = "Audio.playerwon.mp3";
        public const string btnClick = "Audio.click.wav";
        public const string increaseBet = "Audio.blip.wav";
        public const string winMoney = "Audio.winmoney2.mp3";
        public const string winMoney3 = "Audio.old-music-box-4.mp3";
        public const string winMoney4 = "Audio.old-music-box-5.mp3";
        public const string pushSound = "Audio.push.wav";
        public const string music = "Audio.music.mp3";
        /// <summary>
        /// Because these are const, their values are copied into each compiled caller, so a changed
        /// name reaches other assemblies only when those assemblies are rebuilt.
        /// </summary>
        public const string blueback = "blue_back.png";
        public const string bgback = "black_gold_back.png";
        public const string redback = "red_back.png";
        public const string rbgback = "red_black_back.png";
        public const string layoutgreen = "layoutgreen.jpg";
        public const string layoutpurple = "layoutpurple.jpg";
        public const string layoutred = "layoutred.jpg";
        public const string hflush = "h_flush.png";
        public const string hfull = "h_fullhouse.png";
        public const string hfour = "h_four.png";
        public const string hhighcard = "h_highcard.png";
        public const string honepair = "h_onepair.png";
        public const string htwopair = "h_twopair.png";
        public const string hroyalf = "h_royalflush.png";
        public const string hstraight = "h_straight.png";
        public const string hthree = "h_three.png";
        public const string hstraightf = "h_straightfush.png";
    }
}
