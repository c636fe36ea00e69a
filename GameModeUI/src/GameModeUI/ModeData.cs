/*
 * Two records describe the mode menu and are read-only from outside. A ModeData is one top-level
 * mode with its images and intro, and it holds a list of GameModeData entries. Each entry names a
 * playable game type, its map data path, and its open and party flags. All properties have private
 * setters and are set once in the constructors.
 */
using System.Collections.Generic;

namespace GameModeUI
{
    public class ModeData
    {
        public int modeTextIdx { get; private set; }
        public string background { get; private set; }
        public string modeSelectedImage { get; private set; }
        public string modeNormalImage { get; private set; }
        public bool bModeOpen { get; private set; }
        public int intro { get; private set; }
        public string introImage { get; private set; }

        public List<GameModeData> gameModeList { get; private set; }

        public ModeData(int modeTextIdx, string background, string modeSelectedImage, string modeNormalImage,
            bool bModeOpen, int intro, string introImage, List<GameModeData> gameModeList)
        {
            this.modeTextIdx = modeTextIdx;
            this.background = background;
            this.modeSelectedImage = modeSelectedImage;
            this.modeNormalImage = modeNormalImage;
            this.bModeOpen = bModeOpen;
            this.intro = intro;
            this.introImage = introImage;
            // Copies the incoming list, so later changes to the caller's list do not affect this
            // mode; the GameModeData items themselves are shared, and a null list makes the List
            // constructor throw.
            this.gameModeList = new List<GameModeData>(gameModeList);
        }
    }

    public class GameModeData
    {
        public int modeTypeIdx { get; private set; }
        public int textIdx { get; private set; }
        public string selectedImage { get; private set; }
        public string basicImage { get; private set; }
        public int gameTypeIdx { get; private set; }
        public Define.GameMode gameMode { get; private set; }
        public string mapDataPath { get; private set; }
        public bool bOpen { get; private set; }
        public bool bPartyPlay { get; private set; }
        public int introIdx { get; private set; }
        public string introImage { get; private set; }

        public GameModeData(int modeType, int textIdx, string selectedImage, string basicImage, int gameType, Define.GameMode gameMode,
            string mapDataPath, bool bOpen, bool bPartyPlay, int introIdx, string introImage)
        {
            // Constructor parameters modeType and gameType are stored as modeTypeIdx and
            // gameTypeIdx.
            this.modeTypeIdx = modeType;
            this.textIdx = textIdx;
            this.selectedImage = selectedImage;
            this.basicImage = basicImage;
            this.gameTypeIdx = gameType;
            // gameMode holds the enum value while gameTypeIdx holds the raw int; both are stored
            // as given, with no check that they agree.
            this.gameMode = gameMode;
            this.mapDataPath = mapDataPath;
            this.bOpen = bOpen;
            this.bPartyPlay = bPartyPlay;
            this.introIdx = introIdx;
            this.introImage = introImage;
        }
    }
}
