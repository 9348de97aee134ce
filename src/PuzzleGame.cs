/*
 * Builds a crossword-style letter grid from a WordLevel and drives hints, reveals and guide
 * highlights on it. SetSubviewLayout places one pooled cell per distinct coordinate in
 * levelCellDic and maps every puzzle word to its ordered cell list in LevelPuzzle_CellDictionary;
 * crossing words share the same cell object, so revealing one letter shows in both. The match,
 * hint and guide handlers index the word map directly, so a layout must exist before they run.
 * Partial hint progress is written to PlayerPrefs after hints and read back at the end of each
 * layout, and Coordinate2D is the grid key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class LetterGridLayout : SingleInstance<LetterGridLayout> {
    public WordLevel LevelData;

    public float MaxCellSize = 172;
    public float CellSpaceX = 5;
    public float CellSpaceY = 5;

    public Transform coinTarget;

    public float maxGridLayoutWidth = 1024;
    public float maxGridLayoutHeight = 900;

    public Sprite fillCellSprite;
    public Sprite emptyCellSprite;

    /// <summary>
    /// Grid coordinate to cell; one entry per distinct square, so a crossing appears once.
    /// </summary>
    public Dictionary<Coordinate2D, GameObject> levelCellDic = new Dictionary<Coordinate2D, GameObject>();
    /// <summary>
    /// Puzzle word to its cells in reading order; index i is the word's i-th letter, and crossing
    /// words hold the same cell object.
    /// </summary>
    public Dictionary<string, List<GameLetterGridCell>> LevelPuzzle_CellDictionary = new Dictionary<string, List<GameLetterGridCell>>();

    public RectTransform containerTransform;

    public ObjectPoolSimple objectPool;

    public RectTransform hintObjectRect;

    private Transform selfTranfsorm;

    public bool textColorIsDeepBlue = false;
    /// <summary>
    /// Gates taps on grid cells: cleared on game completion, for a timed delay, and during the
    /// first-game guide until its second step is dismissed; OnEnable sets it again.
    /// </summary>
    private bool buttonCanReSponse = true;

    private void Awake() {
        SingleInstance<LetterGridLayout>.Instance = this;
        selfTranfsorm = transform;
    }

    private void Start() {
        // Runs in Start, so a layout built before Start uses the serialized 1024 by 900 limits.
        maxGridLayoutWidth = (selfTranfsorm as RectTransform).rect.width - 2 * CellSpaceX;
        maxGridLayoutHeight = (selfTranfsorm as RectTransform).rect.height - 2 * CellSpaceY;

        SingleInstance<PickupedLetterHandler>.Instance.onPickupNewLevelWord += OnNewWordMatch;
        SingleInstance<PickupedLetterHandler>.Instance.onPickupExistedLevelWord += OnMatchedWordMatchAgain;


        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += OnGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += OnGuideViewDismiss;

        SingleInstance<GameEventController>.Instance.onWordCollectCompleted += disableButtonOnGameComplete;
    }

    private void OnEnable() {
        buttonCanReSponse = true;
    }

    public void disableButtonOnGameComplete() {
        buttonCanReSponse = false;
    }

    public void DisableButtonFor(float delay) {
        buttonCanReSponse = false;
        // EnableButton sets the flag back after delay seconds, whatever else changed it meanwhile.
        Invoke("EnableButton",delay);
    }

    private void EnableButton() {
        buttonCanReSponse = true;
    }

    private void OnDisable() {
        HideHintObject();
    }

    public void SetSubviewLayout(WordLevel level) {
        LevelData = level;
        textColorIsDeepBlue = SingleInstance<ColorConfig>.Instance.textColorShouldBeDeepBlue;
        float cellSize = MaxCellSize;

        // Largest square cell that fits each axis: with maxGridLayoutWidth 1024, 5 columns and
        // spacing 5, (1024 - 4 * 5) / 5 = 200.8; with height 900 and 6 rows, (900 - 5 * 5) / 6 ≈
        // 145.8.
        float maxCellByWidth = (maxGridLayoutWidth - (level.columnLength - 1) * CellSpaceX) / level.columnLength;
        float maxCellByHeight = (maxGridLayoutHeight - (level.rowLength - 1) * CellSpaceY) / level.rowLength;

        // The smallest limit wins, here 145.8, and the result never exceeds MaxCellSize.
        cellSize = Mathf.Min(Mathf.Min(maxCellByHeight, maxCellByWidth), MaxCellSize);
        // The container adds one more gap than the cell-size limit assumed, an outer margin on
        // each side. That is why Start subtracts 2 * CellSpaceX from the width and 2 * CellSpaceY
        // from the height.
        containerTransform.sizeDelta = new Vector2(level.columnLength * cellSize + (level.columnLength+1) * CellSpaceX,
        level.rowLength * cellSize + (level.rowLength+1) * CellSpaceY);

        // Both maps are emptied first because they are filled with Add, which throws on a key
        // already present.
        ReturnAllCell();

        Color seriesColor = SingleInstance<ColorConfig>.Instance.currentSeriesColor;


        for (int i = 0; i < level.puzzleItems.Length; i++) {


            WordPuzzleItem puzzleItem = level.puzzleItems[i];
            char[] puzzleWordArray = puzzleItem.puzzle.ToCharArray();

            List<GameLetterGridCell> puzzleCellArray = new List<GameLetterGridCell>();

            for (int j = 0; j < puzzleWordArray.Length; j++) {

                // A word walks right along x when horizontal and down along y when vertical; the
                // other axis stays at its start.
                int x = puzzleItem.direction == PuzzleDirection.Horizontal ? puzzleItem.column + j : puzzleItem.column;
                int y = puzzleItem.direction == PuzzleDirection.Vertical ? puzzleItem.row + j : puzzleItem.row;

                Coordinate2D coor = new Coordinate2D(x, y);

                // A coordinate already built by an earlier word is reused, which is how crossing
                // words come to share a cell.
                if (levelCellDic.ContainsKey(coor)) {

                    puzzleCellArray.Add(levelCellDic[coor].GetComponent<GameLetterGridCell>());

                }
                else {
                    GameObject cellObject = getCellObject();
                    levelCellDic.Add(coor, cellObject);

                    cellObject.transform.SetParent(containerTransform, false);
                    // The cell prefab is scaled by cellSize / 158 rather than resized.
                    cellObject.transform.localScale = Vector3.one * (cellSize / 158);

                    RectTransform cellObjectTransform = (cellObject.transform as RectTransform);

                    if (puzzleItem.direction == PuzzleDirection.Horizontal) {
                        // Top-left placement with a spacing before every cell: column 2 at cell
                        // size 100 and spacing 5 lands at x = 200 + 15 = 215, and y is negated so
                        // rows run downward.
                        cellObjectTransform.anchoredPosition = new Vector2(cellSize * x + (x + 1) * CellSpaceX, (cellSize * y + (y + 1) * CellSpaceY) * -1);
                    }
                    else {
                        cellObjectTransform.anchoredPosition = new Vector2(cellSize * x + (x + 1) * CellSpaceX, (cellSize * y + (y + 1) * CellSpaceY) * -1);
                    }

                    GameLetterGridCell gridCell = cellObject.GetComponent<GameLetterGridCell>();
                    // Reset runs before the letter is set, so a reused pooled cell starts from the
                    // reset state.
                    gridCell.Reset();
                    puzzleCellArray.Add(gridCell);
                    gridCell.SetViewToOrigin(puzzleWordArray[j].ToString(), seriesColor, false);
                }

            }

            // Puzzle words must be unique within a level, since Add throws on a repeated key.
            LevelPuzzle_CellDictionary.Add(puzzleItem.puzzle, puzzleCellArray);

        }

        // Star words are marked only on the level whose order equals UnlockLevel.
        if(level.order == SingleInstance<GameData>.Instance.UnlockLevel) {
            DetectiveStarWord();
        }

        // Already matched words are filled first, then saved partial hints on top.
        revealLastMatchedWord();
        FetchSavedHintWord();
    }

    private void DetectiveStarWord() {
        if (SingleInstance<WordDictionary>.Instance.AllStarWords.ContainsKey(LevelData.words)) {
            string starWord = SingleInstance<WordDictionary>.Instance.AllStarWords[LevelData.words];
            for (int i = 0; i < LevelData.puzzleItems.Length; i++) {
                WordPuzzleItem puzzleItem = LevelData.puzzleItems[i];
                if (puzzleItem.puzzle.Equals(starWord.ToUpper())) {
                    List<GameLetterGridCell> grids = LevelPuzzle_CellDictionary[puzzleItem.puzzle];
                    // An all-caps star entry marks every cell of the word; any lower-case letter
                    // marks only its first cell, so 'CAT' stars three cells and 'Cat' stars one.
                    if (starWord.Equals(starWord.ToUpper())) {
                        for(int j = 0; j < grids.Count; j++) {
                            grids[j].SetIsStarWord();
                        }
                    }
                    else {
                        grids[0].SetIsStarWord();
                    }
                }
            }
        }
    }

    private GameObject getCellObject() {
        return objectPool.New();
    }

    private void ReturnAllCell() {

        foreach (GameObject cell in levelCellDic.Values) {
            objectPool.Return(cell);
        }

        levelCellDic.Clear();
        LevelPuzzle_CellDictionary.Clear();
    }

    /// <summary>
    /// Matching is by exact key, so only matched words present in this level fill their cells.
    /// </summary>
    private void revealLastMatchedWord() {
        foreach (string word in SingleInstance<MatchedWordHandler>.Instance.matchedLevelWord) {
            if (LevelPuzzle_CellDictionary.ContainsKey(word)) {
                List<GameLetterGridCell> wordCell = LevelPuzzle_CellDictionary[word];
                foreach (GameLetterGridCell cell in wordCell) {
                    cell.SetViewToFillLetter();
                }
            }
        }

    }

    /// <summary>
    /// Collects every word that contains the tapped cell and is fully revealed, so a crossing cell
    /// can yield two words. The shared lookup list is replaced, and the dictionary opens only when
    /// it is non-empty.
    /// </summary>
    public void ShowWordExplanationAcrossThisGrid(GameLetterGridCell cell) {
        if (!buttonCanReSponse) {
            return;
        }
        List<string> resultWord = new List<string>();

        foreach (string key in LevelPuzzle_CellDictionary.Keys) {

            List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[key];
            bool isMatch = true;

            if (cellList.Contains(cell)) {
                foreach (GameLetterGridCell gridCell in cellList) {
                    if (!gridCell.isReveal) {
                        isMatch = false;
                        break;
                    }
                }

                if (isMatch) {
                    resultWord.Add(key);
                }
            }
        }

        SimpleDictionaryViewController.lookupWords.Clear();
        foreach (string word in resultWord) {
            SimpleDictionaryViewController.lookupWords.Add(word);
        }

        if(SimpleDictionaryViewController.lookupWords.Count > 0)
        SingleInstance<UIViewController>.Instance.OpenSimpleDictionary();

    }


    public void OnNewWordMatch(string word) {

        List<GameLetterGridCell> wordMatchedCell = LevelPuzzle_CellDictionary[word];

        foreach(GameLetterGridCell cell in wordMatchedCell) {
            // Cells are flagged before the fly animation so the crossing check below can already
            // count them.
            cell.MarkAsRevealBeforeAnimationComplete();
        }

        // Registers any other unmatched word whose cells are all revealed or about to be, such as
        // a crossing word completed by this match.
        CheckUnexpectedMatchWord();

        SingleInstance<FlyWordController>.Instance.AnimationWordToCell(wordMatchedCell, null);

        if(SingleInstance<GameInfoHolder>.Instance.currentLevel.order == SingleInstance<GameData>.Instance.UnlockLevel) {
            int starWordFoundCount = 0;
            for (int i = 0; i < wordMatchedCell.Count; i++) {
                // Counts star cells whose isReveal is still false; their stars animate 0.1 seconds
                // apart.
                if (!wordMatchedCell[i].isReveal && wordMatchedCell[i].isStarWord) {
                    starWordFoundCount++;
                    wordMatchedCell[i].AnimateStar(i * 0.1f);
                }
            }

            if(starWordFoundCount > 0) {
                SingleInstance<PlayerCoinManager>.Instance.PlayerRevealStarWord(starWordFoundCount);
            }
        }

    }

    public void OnMatchedWordMatchAgain(string word) {

        List<GameLetterGridCell> wordMatchedCell = LevelPuzzle_CellDictionary[word];
        foreach (GameLetterGridCell cell in wordMatchedCell) {
            cell.shakeAnimation();
        }
    }

    public void RandomRevealOneLetter() {

        if (!SingleInstance<MatchedWordHandler>.Instance.levelCompleted) {

            // Coins must cover priceForHint times HintCostMultiply; otherwise FailToHint runs and
            // nothing is revealed or charged here.
            if(SingleInstance<GameData>.Instance.CoinBalance < GameData.priceForHint * SingleInstance<GameData>.Instance.HintCostMultiply) {
                SingleInstance<GameEventController>.Instance.FailToHint();
                return;
            }

            SingleInstance<GameEventController>.Instance.PlayerUseHint();

            SingleInstance<SoundManager>.Instance.PlayAudioEffect(SoundKey.hint, false);

            List<string> allLevelWord = new List<string>();
            foreach (string word in LevelPuzzle_CellDictionary.Keys) {
                allLevelWord.Add(word);
            }


            // The longest word's length bounds the letter position j tried below.
            int maxPerWordLetterCount = 0;
            foreach (List<GameLetterGridCell> perWordLetters in LevelPuzzle_CellDictionary.Values) {
                if (maxPerWordLetterCount < perWordLetters.Count) {
                    maxPerWordLetterCount = perWordLetters.Count;
                }
            }

            bool letterRevealed = false;
            // Letters are revealed by position: every word's first letter is tried before any
            // second letter. Word order is reshuffled for each position, and the first word whose
            // j-th cell is unrevealed gets the hint. With CAT fully hidden and DOG's D shown,
            // position 0 can only pick C.
            for (int j = 0; j < maxPerWordLetterCount && !letterRevealed; j++) {


                int[] wordIndex = new int[allLevelWord.Count];
                for (int i = 0; i < allLevelWord.Count; i++) {
                    wordIndex[i] = i;
                }

                GUIToolkit.Array.ArrayTool.Shuffle<int>(wordIndex);


                for (int k = 0; k < wordIndex.Length; k++) {
                    if (LevelPuzzle_CellDictionary[allLevelWord[wordIndex[k]]].Count > j) {
                        if (!LevelPuzzle_CellDictionary[allLevelWord[wordIndex[k]]][j].isReveal) {
                            letterRevealed = true;
                            LevelPuzzle_CellDictionary[allLevelWord[wordIndex[k]]][j].Hint();
                            // A hinted star letter animates at once and counts as one star find.
                            if (LevelPuzzle_CellDictionary[allLevelWord[wordIndex[k]]][j].isStarWord) {
                                LevelPuzzle_CellDictionary[allLevelWord[wordIndex[k]]][j].AnimateStar(0);
                                SingleInstance<PlayerCoinManager>.Instance.PlayerRevealStarWord(1);
                            }
                            break;
                        }

                    }

                }
            }



            SingleInstance<PlayerCoinManager>.Instance.PlayerUseAHint();


            // A hint can finish a word, so completed words are registered before progress is
            // saved.
            CheckNewMatchAfterHint();

            SaveHintWordPiece();

        }


    }



    public void HintLastWord() {

        // Acts only when exactly one level word is still unmatched.
        if (SingleInstance<MatchedWordHandler>.Instance.unMatchedLevelWord.Count != 1)
            return;

        string lastWord = SingleInstance<MatchedWordHandler>.Instance.unMatchedLevelWord[0];

        List<GameLetterGridCell> wordCell = LevelPuzzle_CellDictionary[lastWord];

        for (int i = 0; i < wordCell.Count; i++) {
            // Each cell's method is invoked by name, 0.1 seconds apart along the word.
            wordCell[i].Invoke("SetViewToAttention", i*0.1f);
        }
    }

    public void HintOnCell(Transform t) {
        // Turning the marker off and on restarts its activation at the new position; cancelling
        // the pending hide gives each call a fresh 1.5 seconds.
        hintObjectRect.gameObject.SetActive(false);
        hintObjectRect.position = t.position;
        hintObjectRect.gameObject.SetActive(true);

        CancelInvoke("HideHintObject");
        Invoke("HideHintObject", 1.5f);
    }

    private void HideHintObject() {
        hintObjectRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scans every word, matched ones included, for all cells revealed; isNewMatchWord then keeps
    /// only new words for AddWord.
    /// </summary>
    private void CheckNewMatchAfterHint() {
        List<string> resultWord = new List<string>();

        foreach (string key in LevelPuzzle_CellDictionary.Keys) {

            List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[key];
            bool isMatch = true;
            foreach (GameLetterGridCell gridCell in cellList) {
                if (!gridCell.isReveal) {
                    isMatch = false;
                    break;
                }
            }

            if (isMatch) {
                resultWord.Add(key);
            }

        }

        if (resultWord.Count > 0) {

            bool StarWordFindAfterHint = false;
            foreach (string word in resultWord) {

                if (SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(word)) {
                    SingleInstance<MatchedWordHandler>.Instance.AddWord(word);


                    // The star check happens on the unlocked level only and looks at the word's
                    // first cell.
                    if (SingleInstance<GameInfoHolder>.Instance.currentLevel.order == SingleInstance<GameData>.Instance.UnlockLevel) {
                        if (!StarWordFindAfterHint) {
                            if (LevelPuzzle_CellDictionary[word][0].isStarWord) {
                                StarWordFindAfterHint = true;
                            }
                        }
                    }

                }
            }

            if (SingleInstance<MatchedWordHandler>.Instance.levelCompleted) {

                SingleInstance<GameEventController>.Instance.LevelCompleted();

                // The scene switch waits 0.5 seconds, or 1.0 when a star word was completed by
                // this hint.
                if (!StarWordFindAfterHint) {
                    ApplicationSceneManager.Instance.Invoke("SwitchToCompleteGameScene", 0.5f);
                }
                else {
                    ApplicationSceneManager.Instance.Invoke("SwitchToCompleteGameScene", 1.0f);
                }


            }

        }
    }

    /// <summary>
    /// Works like CheckNewMatchAfterHint but skips matched words up front and also accepts cells
    /// flagged isAboutToReveal, so a word can count as matched before its cells finish revealing.
    /// It registers words but does not check level completion.
    /// </summary>
    public void CheckUnexpectedMatchWord() {
        List<string> resultWord = new List<string>();

        foreach (string key in LevelPuzzle_CellDictionary.Keys) {

            if (!SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(key)) {
                continue;
            }
            List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[key];
            bool isMatch = true;
            foreach (GameLetterGridCell gridCell in cellList) {
                if (!gridCell.isReveal && !gridCell.isAboutToReveal) {
                    isMatch = false;
                    break;
                }
            }

            if (isMatch) {
                resultWord.Add(key);
            }

        }

        if (resultWord.Count > 0) {

            foreach (string word in resultWord) {

                if (SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(word)) {
                    SingleInstance<MatchedWordHandler>.Instance.AddWord(word);
                }
            }
        }
    }

    /// <summary>
    /// Saves progress for unmatched words with at least one revealed cell: words go comma-joined
    /// under HintWordSaveKey, and each word's revealed indexes go comma-joined, with words
    /// separated by '|', under HintWordIndexSaveKey. CAT with cells 0 and 2 shown and DOG with cell
    /// 1 shown give 'CAT,DOG' and '0,2|1'. When no word qualifies, both keys keep their earlier
    /// values.
    /// </summary>
    private void SaveHintWordPiece() {

        List<string> matchedWordList = new List<string>();
        List<List<int>> matchedCellIndex = new List<List<int>>();

        foreach (string key in LevelPuzzle_CellDictionary.Keys) {

            if (!SingleInstance<MatchedWordHandler>.Instance.isNewMatchWord(key)) {
                continue;
            }

            List<GameLetterGridCell> cellList = LevelPuzzle_CellDictionary[key];
            List<int> indexList = new List<int>();
            for (int i = 0; i < cellList.Count; i++) {
                // Indexes count a word's own cells, so a letter shown by a crossing word is saved
                // too.
                if (cellList[i].isReveal) {
                    indexList.Add(i);
                }
            }

            if (indexList.Count > 0) {
                matchedWordList.Add(key);
                matchedCellIndex.Add(indexList);
            }

        }

        if (matchedWordList.Count > 0) {

            StringBuilder matchedWordStringBuilder = new StringBuilder();
            // All but the last item get a trailing comma and the last is appended alone, which
            // needs the list to be non-empty.
            for (int i = 0; i < matchedWordList.Count-1; i++) {
                matchedWordStringBuilder.Append(matchedWordList[i]);
                matchedWordStringBuilder.Append(",");
            }

            matchedWordStringBuilder.Append(matchedWordList[matchedWordList.Count - 1]);

            PlayerPrefs.SetString(GameData.HintWordSaveKey, matchedWordStringBuilder.ToString());


            StringBuilder hintWordIndexStringBuilder = new StringBuilder();
            for (int i = 0; i < matchedCellIndex.Count-1; i++) {

                StringBuilder newWordIndexStringBuilder = new StringBuilder();

                for (int j = 0; j < matchedCellIndex[i].Count - 1; j++) {
                    newWordIndexStringBuilder.Append(matchedCellIndex[i][j].ToString());
                    newWordIndexStringBuilder.Append(",");
                }

                newWordIndexStringBuilder.Append(matchedCellIndex[i][matchedCellIndex[i].Count - 1]);

                hintWordIndexStringBuilder.Append(newWordIndexStringBuilder.ToString());
                hintWordIndexStringBuilder.Append("|");

            }

            StringBuilder lastWordIndexStringBuilder = new StringBuilder();
            for (int j = 0; j < matchedCellIndex[matchedCellIndex.Count - 1].Count - 1; j++) {
                lastWordIndexStringBuilder.Append(matchedCellIndex[matchedCellIndex.Count-1][j].ToString());
                lastWordIndexStringBuilder.Append(",");
            }

            lastWordIndexStringBuilder.Append(matchedCellIndex[matchedCellIndex.Count - 1][matchedCellIndex[matchedCellIndex.Count - 1].Count - 1].ToString());

            hintWordIndexStringBuilder.Append(lastWordIndexStringBuilder.ToString());

            PlayerPrefs.SetString(GameData.HintWordIndexSaveKey, hintWordIndexStringBuilder.ToString());
        }
    }

    /// <summary>
    /// Reverses SaveHintWordPiece: the i-th '|' group holds the indexes for the i-th word. Each
    /// saved word is looked up by indexer, so it must be a key of the current level's word map, and
    /// every index must fall inside that word's cell list.
    /// </summary>
    private void FetchSavedHintWord() {
        if (PlayerPrefs.HasKey(GameData.HintWordSaveKey)) {

            string savedHintWord = PlayerPrefs.GetString(GameData.HintWordSaveKey, string.Empty);
            string[] wordList = null;
            // Without a separator the whole string is one entry.
            if (savedHintWord.Contains(",")) {
                wordList = savedHintWord.Split(',');
            }
            else {
                wordList = new string[] { savedHintWord };
            }

            string savedHintWordIndex = PlayerPrefs.GetString(GameData.HintWordIndexSaveKey, string.Empty);
            string[] wordIndexList = null;

            if (savedHintWordIndex.Contains("|")) {
                wordIndexList = savedHintWordIndex.Split('|');
            }
            else {
                wordIndexList = new string[] { savedHintWordIndex };
            }


            for (int i = 0; i < wordList.Length; i++) {

                List<GameLetterGridCell> wordCells = LevelPuzzle_CellDictionary[wordList[i]];


                string[] indexArray = null;

                if (wordIndexList[i].Contains(",")) {
                    indexArray = wordIndexList[i].Split(',');
                }
                else {
                    indexArray = new string[] { wordIndexList[i] };
                }

                for (int j = 0; j < indexArray.Length; j++) {
                    wordCells[int.Parse(indexArray[j])].SetViewToFillLetter();
                }
            }
        }
    }

    /// <summary>
    /// Walks column by column and, within a column, row by row, so every existing cell gets
    /// ViewWillAppear in the same frame.
    /// </summary>
    public void ShowLetterGridWithAnimation() {
        Coordinate2D coor = new Coordinate2D(0, 0);
        for (int i = 0; i < LevelData.columnLength; i++) {
            for (int j = 0; j < LevelData.rowLength; j++) {

                // One Coordinate2D is reused as the lookup key; the dictionary compares keys by
                // value through Equals and GetHashCode.
                coor.x = i;
                coor.y = j;

                if (levelCellDic.ContainsKey(coor)) {
                    levelCellDic[coor].GetComponent<GameLetterGridCell>().ViewWillAppear();
                }
            }
        }
    }

    IEnumerator LetterGridAppearCor() {
        WaitForSeconds wfs = new WaitForSeconds(0.03f);
        Coordinate2D coor = new Coordinate2D(0, 0);
        for (int i = 0; i < LevelData.columnLength; i++) {
            for (int j = 0; j < LevelData.rowLength; j++) {

                coor.x = i;
                coor.y = j;

                if (levelCellDic.ContainsKey(coor)) {
                    levelCellDic[coor].GetComponent<GameLetterGridCell>().ViewWillAppear();
                }
            }
            // Pausing after each column reveals the grid left to right, 0.03 seconds per column.
            yield return wfs;
        }
    }

    public void HideLetterGridWithAnimation() {
        StartCoroutine(LetterGridDisappearCor());
    }

    IEnumerator LetterGridDisappearCor() {
        WaitForSeconds wfs = new WaitForSeconds(0.06f);
        Coordinate2D coor = new Coordinate2D(0, 0);
        // Runs backwards from the last column and row, pausing 0.06 seconds per column, so cells
        // leave right to left.
        for (int i = LevelData.columnLength - 1; i >= 0; i--) {
            for (int j = LevelData.rowLength - 1; j >= 0; j--) {

                coor.x = i;
                coor.y = j;

                if (levelCellDic.ContainsKey(coor)) {
                    levelCellDic[coor].GetComponent<GameLetterGridCell>().ViewWillDisappear();
                }
            }
            yield return wfs;
        }
    }

    private void OnGuideViewPresent(string type) {
        switch (type) {
            // Highlights the first word, in the map's enumeration order, whose first cell carries
            // the star flag, then returns.
            case "FirstMeetStarWord":

                foreach (List<GameLetterGridCell> cells in LevelPuzzle_CellDictionary.Values) {
                    if (cells[0].isStarWord) {
                        foreach (GameLetterGridCell cell in cells) {
                            cell.SetViewForGuideAppear();
                        }
                        return;
                    }
                }

                break;
            case "FirstEnterGame1":
                // This guide step needs a level with WHO among its puzzle words, and it blocks
                // cell taps until the second step is dismissed.
                List<GameLetterGridCell> whoCells = LevelPuzzle_CellDictionary["WHO"];
                foreach(GameLetterGridCell cell in whoCells) {
                    cell.SetViewForGuideAppear();
                }

                buttonCanReSponse = false;
                break;
            case "FirstEnterGame2":
                List<GameLetterGridCell> howCells = LevelPuzzle_CellDictionary["HOW"];
                foreach (GameLetterGridCell cell in howCells) {
                    // The HOW highlight is delayed 0.1 seconds by invoking the method by name on
                    // each cell.
                    cell.Invoke("SetViewForGuideAppear",0.1f);
                }
                break;
        }
    }

    private void OnGuideViewDismiss(string type) {
        switch (type) {
            case "FirstMeetStarWord":
                foreach (List<GameLetterGridCell> cells in LevelPuzzle_CellDictionary.Values) {
                    if (cells[0].isStarWord) {
                        foreach (GameLetterGridCell cell in cells) {
                            cell.SetViewForGuideDismiss();
                        }
                        return;
                    }
                }

                break;

            case "FirstEnterGame1":
                List<GameLetterGridCell> whoCells = LevelPuzzle_CellDictionary["WHO"];
                foreach (GameLetterGridCell cell in whoCells) {
                    cell.SetViewForGuideDismiss();
                }

                break;
            case "FirstEnterGame2":
                List<GameLetterGridCell> howCells = LevelPuzzle_CellDictionary["HOW"];
                foreach (GameLetterGridCell cell in howCells) {
                    cell.SetViewForGuideDismiss();
                }
                // Dismissing the second guide step restores cell taps.
                buttonCanReSponse = true;
                break;
        }
    }


    public void RandomRevealOneWord() {

        if (!SingleInstance<MatchedWordHandler>.Instance.levelCompleted) {

            string randomWord = string.Empty;
            // Takes the first unmatched word in the map's enumeration order.
            foreach(string word in LevelPuzzle_CellDictionary.Keys) {
                if (!SingleInstance<MatchedWordHandler>.Instance.matchedLevelWord.Contains(word)){
                    randomWord = word;
                    break;
                }
            }

            // Every cell of the chosen word, shared crossing cells included, gets Hint; no coin
            // check or charge happens here.
            foreach(GameLetterGridCell cell in LevelPuzzle_CellDictionary[randomWord]) {
                cell.Hint();
            }

            CheckNewMatchAfterHint();

            SaveHintWordPiece();
        }
    }

    public void RevealAllWord() {
        // Calls one reveal every 0.1 seconds, starting after 0.1 seconds, until the level counts
        // as completed.
        InvokeRepeating("RevealOneWordCortinue", 0.1f,0.1f);
    }

    private void RevealOneWordCortinue() {
        if (!SingleInstance<MatchedWordHandler>.Instance.levelCompleted) {
            RandomRevealOneWord();
        }
        else {
            // Stops the repetition once levelCompleted is true.
            CancelInvoke("RevealOneWordCortinue");
        }
    }
}

/// <summary>
/// Integer grid position used as a dictionary key; x is the column and y the row, with y growing
/// downward in the laid-out grid.
/// </summary>
[System.Serializable]
public struct Coordinate2D {

    public int x;
    public int y;

    public Coordinate2D(Coordinate2D coordinate) {
        this.x = coordinate.x;
        this.y = coordinate.y;
    }

    public Coordinate2D(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public float fx {
        get { return x; }
    }

    public float fy {
        get { return y; }
    }

    public void Set(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public void Set(Coordinate2D coordinate) {
        this.x = coordinate.x;
        this.y = coordinate.y;
    }

    public override bool Equals(object obj) {
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }

        var other = (Coordinate2D)obj;
        return this.x == other.x && this.y == other.y;
    }

    public override int GetHashCode() {
        // Hashes the sum, so (1,2) and (2,1) share a hash code; Equals still tells them apart.
        return (x + y).GetHashCode();
    }

    public static bool operator ==(Coordinate2D o1, Coordinate2D o2) {

        // Each operand is boxed into its own object, so ReferenceEquals compares two separate
        // boxes, neither box is null, and the outcome comes from Equals.
        object a = o1;
        object b = o2;

        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(a, b)) {
            return true;
        }


        // If one is null, but not both, return false.
        if (a == null) {
            return false;
        }

        if (b == null) {
            return false;
        }

        return o1.Equals(o2);
    }

    public static bool operator !=(Coordinate2D o1, Coordinate2D o2) {
        return !(o1 == o2);
    }


    public Coordinate2D Left() {
        Coordinate2D result = new Coordinate2D(this);
        result.x = result.x - 1;
        return result;
    }

    public Coordinate2D Right() {
        Coordinate2D result = new Coordinate2D(this);
        result.x = result.x + 1;
        return result;
    }

    public Coordinate2D Top() {
        Coordinate2D result = new Coordinate2D(this);
        // Adds one to y, which is one row lower on screen in the grid SetSubviewLayout lays out.
        result.y = result.y + 1;
        return result;
    }

    public Coordinate2D Bottom() {
        Coordinate2D result = new Coordinate2D(this);
        // Subtracts one from y, one row higher on screen in that grid.
        result.y = result.y - 1;
        return result;
    }

}
