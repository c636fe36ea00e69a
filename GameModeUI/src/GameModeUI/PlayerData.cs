/*
 * Holds mutable per-player settings that the UI edits. It includes a factory for default guest
 * players and a random-name helper that draws words from lists on SelectGameScene.Instance.
 */
using System;
using UnityEngine;

namespace GameModeUI
{
    // 2022-11-24 UI에서 사용하는 데이터
    public class PlayerData
    {
        public int idx;
        public bool bGuest; // 게스트여부 (false면 Bag 데이터 쓰면 됨)
        public string id;
        public string userName;
        public string userPicture;
        public int level;
        public int teePos; // 0 : 프로, 1 : 레귤러, 2 : 챔프, 3 : 아마추어, 4 : 시니어
        public int teeHeight;
        public int baseMulligan; // Mulligan 횟수 게임설정에서 변경가능
        public int playerMulligan; // Mulligan 횟수 (불러오기후)
        public int concede; // 0 : perfect, 1 : birdie, 2 : par
        public int puttingLv; // 퍼팅레벨

        public static PlayerData BasicData(int idx)
        {
            // Defaults for a new guest: the display name is one-based, e.g. idx 0 gives "Player
            // 1"; teePos 0 and concede 2 are what the field comments list as pro tee and par, and
            // the picture is the string "None".
            return new PlayerData(idx: idx, id: "", userName: "Player " + (idx + 1), userPicture: GetRandomPicture(),
                level: 3, teePos: 0, teeHeight: 30, baseMulligan: 0, playerMulligan: 0, concede: 2, puttingLv: 1, bGuest: true);
        }

        public PlayerData(int idx, string id, string userName, string userPicture, int level, int teePos, int teeHeight,
            int baseMulligan, int playerMulligan, int concede, int puttingLv, bool bGuest) 
        {
            this.idx = idx;
            this.id = id;
            this.userName = userName;
            this.userPicture = userPicture;
            this.level = level;
            this.teePos = teePos;
            this.teeHeight = teeHeight;
            this.baseMulligan = baseMulligan;
            this.playerMulligan = playerMulligan;
            this.concede = concede;
            this.puttingLv = puttingLv;
            this.bGuest = bGuest;
        }

        public void ChangeRandomName()
        {
            // Overwrites only userName; id and the guest flag are left unchanged.
            userName = GetRandomName();
        }
        
        private static string GetRandomName()
        {
            // Random.Range with int bounds excludes the upper bound, so each index is valid; both
            // lists must be non-empty, since an empty list gives index 0 and the lookup fails.
            int abjIdx = UnityEngine.Random.Range(0, SelectGameScene.Instance.abjNameList.Count);
            int nouIdx = UnityEngine.Random.Range(0, SelectGameScene.Instance.nouNameList.Count);

            return string.Format("{0} {1}", SelectGameScene.Instance.abjNameList[abjIdx], SelectGameScene.Instance.nouNameList[nouIdx]);
        }

        private static string GetRandomPicture()
        {
            return "None";
        }
    }
}
