/*
 * Maps a text key and the device's language to a display string for the game's interface. A static
 * constructor builds one table of key-to-text entries for each of eleven languages. GetString then
 * reads Application.systemLanguage on every call, picks that language's table (or English when
 * there is none) and returns the entry for the key. Keys are either the string constants declared
 * here or values from the Constants class. Some values are templates with a {0} placeholder that
 * the caller fills in. The tables are filled once and only read afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only static members: key names, the per-language tables and one lookup method. Nothing
/// needs to be created before calling GetString.
/// </summary>
public class Localization
{
    /// <summary>
    /// Each key constant's value equals its own name, and lookups compare these strings exactly and
    /// case-sensitively. So "best" would not find the entry stored under Best. Because these are
    /// const fields, the compiler inlines their values into callers, and reading them does not run
    /// the static constructor.
    /// </summary>
    public const string Best = "Best";
    public const string TapToRestart = "TapToRestart";
    public const string NewBest = "NewBest";
    public const string Combo = "Combo";
    public const string NewMap = "NewMap";
    public const string MapUnlocked = "MapUnlocked";
    public const string BonusScore = "BonusScore";
    public const string Level = "Level";
    public const string Completed = "Completed";
    public const string Revive = "Revive";
    public const string TapToSkip = "TapToSkip";
    public const string Skins = "Skins";
    public const string Balls = "Balls";
    public const string Walls = "Walls";
    public const string Frames = "Frames";
    public const string NewBallUnlocked = "NewBallUnlocked";
    public const string NewWallUnlocked = "NewWallUnlocked";
    public const string NewFrameUnlocked = "NewFrameUnlocked";
    public const string Challenge = "Challenge";
    public const string Challenges = "Challenges";
    public const string Start = "Start";
    public const string Retry = "Retry";
    public const string Pause = "Pause";
    public const string Settings = "Settings";
    public const string TapToPlay = "TapToPlay";

    /// <summary>
    /// Outer key is the device language and inner key is the text key. Each SystemLanguage appears
    /// at most once, because Add throws on a repeated key. The field is written only in the static
    /// constructor and only read by GetString, so every language added below is visible to all
    /// later lookups.
    /// </summary>
    private static Dictionary<SystemLanguage, Dictionary<string, string>> Dict;

    /// <summary>
    /// Runs once, before the first GetString call, and fills Dict with every table. The collection
    /// initializers call Add for each pair, so two equal keys in one table throw while the type is
    /// being set up. That would happen if a Constants value equaled one of the local key names or
    /// another Constants value. Any later use of the class would then fail too.
    /// </summary>
    static Localization()
    {
        // The dictionary is created here, before any Add, so the Add calls below always have a
        // target.
        Dict = new Dictionary<SystemLanguage, Dictionary<string, string>>();
        // The English table is the fallback for every language that has no table, so it must hold
        // every key that callers request. Entries with {0} are format templates, not final text.
        // For example, formatting "Play {0} games" with 5 gives "Play 5 games". The literal keys
        // "BestScore" and the premium-purchase key are plain strings, not constants, so callers
        // must spell them exactly as written here.
        Dict.Add(SystemLanguage.English, new Dictionary<string, string>
        {
            {Best, "BEST"},
            {TapToRestart, "TAP TO RESTART"},
            {Combo, "COMBO"},
            {NewBest, "NEW BEST"},
            {NewMap, "UNLOCK NEW MAP"},
            {MapUnlocked, "MAP UNLOCKED"},
            {BonusScore, "BONUS SCORE"},
            {Level, "LEVEL"},
            {Completed, "COMPLETED!"},
            {Revive, "REVIVE?"},
            {TapToSkip, "TAP TO SKIP"},
            {Skins, "SKINS"},
            {Balls, "BALLS"},
            {Walls, "WALLS"},
            {Frames, "FRAMES"},
            {NewBallUnlocked, "NEW BALL UNLOCKED"},
            {NewWallUnlocked, "NEW WALL UNLOCKED"},
            {NewFrameUnlocked, "NEW FRAME UNLOCKED"},
            {Constants.TotalPlay, "Play {0} games"},
            {Constants.TotalExplodeBomb, "Explode {0} bombs"},
            {Constants.TotalCombo, "Make {0} combos"},
            {Constants.TotalRevive, "Revive {0} times"},
            {"VoodooSauce.Premium", "Buy premium"},
            {Constants.TotalDestroyedBall, "Destroy {0} balls"},
            {Constants.TotalTime, "Explode {0} \"time\" balls"},
            {"BestScore", "Score {0} points in a game"},
            {Constants.TotalScore, "Score {0} points"},
            {Constants.SequenceComboNumber, "Make {0} combos in a row"},
            {Constants.CompletedLevelsInRow, "Complete {0} levels in a row"},
            {Constants.ComeBackTomorrow, "Come back tomorrow"},
            {Constants.TotalShoot, "Shoot {0} times"},
            {Constants.TotalLevelComplete, "Complete {0} levels"},
            {Challenge, "CHALLENGE"},
            {Challenges, "CHALLENGES"},
            {Start, "START"},
            {Retry, "RETRY"},
            {Pause, "PAUSE"},
            {Settings, "SETTINGS"},
            {TapToPlay,"TAP TO PLAY" }
        });
        // The French table uses the same keys in the same order as the English one. Each template
        // keeps its {0} placeholder so a caller can format the same count into any language. The
        // \" escapes put literal quote marks around the quoted word instead of ending the C#
        // string.
        Dict.Add(SystemLanguage.French, new Dictionary<string, string>
        {
            {Best, "MEILLEUR"},
            {TapToRestart, "APPUYEZ POUR REDÉMARRER"},
            {Combo, "COMBO"},
            {NewBest, "NOUVEAU MEILLEUR"},
            {NewMap, "DÉBLOQUER UNE NOUVELLE CARTE"},
            {MapUnlocked, "CARTE DÉVERROUILLÉE"},
            {BonusScore, "SCORE DE BONUS"},
            {Level, "NIVEAU"},
            {Completed, "COMPLÉTÉ!"},
            {Revive, "RELANCER?"},
            {TapToSkip, "TAP POUR PASSER"},
            {Skins, "PEAUX"},
            {Balls, "BALLON"},
            {Walls, "DES MURS"},
            {Frames, "CADRES"},
            {NewBallUnlocked, "NOUVELLE BALLE DÉVERROUILLÉE"},
            {NewWallUnlocked, "NOUVEAU MUR DÉVERROUILLÉ"},
            {NewFrameUnlocked, "NOUVEAU CADRE DÉVERROUILLÉ"},
            {Constants.TotalPlay, "Jouer {0} jeux"},
            {Constants.TotalExplodeBomb, "Exploser {0} bombes"},
            {Constants.TotalCombo, "Faire des combos {0}"},
            {Constants.TotalRevive, "Relancer {0} fois"},
            {"VoodooSauce.Premium", "Acheter premium"},
            {Constants.TotalDestroyedBall, "Détruire la balle {0}"},
            {Constants.TotalTime, "Exploser {0} balles \"time\""},
            {"BestScore", "Marquer {0} points dans un jeu"},
            {Constants.TotalScore, "Marquer {0} points"},
            {Constants.SequenceComboNumber, "Faire des combos {0} d'affilée"},
            {Constants.CompletedLevelsInRow, "Terminer {0} niveaux d'affilée"},
            {Constants.ComeBackTomorrow, "Reviens demain"},
            {Constants.TotalShoot, "Tirer {0} fois"},
            {Constants.TotalLevelComplete, "Terminer les niveaux {0}"},
            {Challenge, "DÉFI"},
            {Challenges, "DÉFIS"},
            {Start, "COMMENCER"},
            {Retry, "RECOMMENCEZ"},
            {Pause, "PAUSE"},
            {Settings, "PARAMÈTRES"},
            {TapToPlay,"APPUYEZ POUR JOUER" }
        });
        // Returned when the device reports German. Only {0} is replaced when formatting; the words
        // around it stay as written whatever the number is. A second Dict.Add with
        // SystemLanguage.German anywhere would throw, since each language may hold only one table.
        Dict.Add(SystemLanguage.German, new Dictionary<string, string>
        {
            {Best, "BESTE"},
            {TapToRestart, "TIPPE, UM NEU ZU STARTEN"},
            {Combo, "COMBO"},
            {NewBest, "NEUES BESTES"},
            {NewMap, "SCHALTE EINE NEUE KARTE FREI"},
            {MapUnlocked, "KARTE ENTRIEGELTE"},
            {BonusScore, "BONUS-ERGEBNIS"},
            {Level, "LEVEL"},
            {Completed, "ABGESCHLOSSEN!"},
            {Revive, "BELEBEN?"},
            {TapToSkip, "TIPP, UM ZU SPRINGEN"},
            {Skins, "HÄUTE"},
            {Balls, "BÄLLE"},
            {Walls, "WÄNDE"},
            {Frames, "RAHMEN"},
            {NewBallUnlocked, "NEUER BÄLLE FREIGESCHALTET"},
            {NewWallUnlocked, "NEUE MAUER FREIGESCHALTET"},
            {NewFrameUnlocked, "NEUER RAHMEN ENTSPERRT"},
            {Constants.TotalPlay, "Spiele {0} spiele"},
            {Constants.TotalExplodeBomb, "Explodiere {0} bomben"},
            {Constants.TotalCombo, "Mache {0} combos"},
            {Constants.TotalRevive, "Beleben sie {0} mal"},
            {"VoodooSauce.Premium", "Premium kaufen"},
            {Constants.TotalDestroyedBall, "Zerstöre {0} bälle"},
            {Constants.TotalTime, "Explodiere {0} \"time\" bälle"},
            {"BestScore", "Erziele {0} punkte in einem spiel"},
            {Constants.TotalScore, "Erziele {0} punkte"},
            {Constants.SequenceComboNumber, "Mache {0} combos in einer reihe"},
            {Constants.CompletedLevelsInRow, "Beende {0} Ebenen in einer Reihe"},
            {Constants.ComeBackTomorrow, "Komm morgen zurück"},
            {Constants.TotalShoot, "Schieße {0} mal"},
            {Constants.TotalLevelComplete, "Beende {0} Level"},
            {Challenge, "HERAUSFORDERUNG"},
            {Challenges, "HERAUSFORDERUNGEN"},
            {Start, "STARTEN"},
            {Retry, "WIEDERHOLEN"},
            {Pause, "PAUSE"},
            {Settings, "DIE EINSTELLUNGEN"},
            {TapToPlay,"BERÜHRE UM ZU SPIELEN" }
        });

        // The fallback in GetString works per language, not per key. If a key were present in the
        // English table but absent from this Italian one, an Italian device would get an exception
        // rather than the English text. Every table therefore has to carry the full key set.
        Dict.Add(SystemLanguage.Italian, new Dictionary<string, string>
        {
            {Best, "MIGLIORE"},
            {TapToRestart, "TOCCA PER RIAVVIARE"},
            {Combo, "COMBO"},
            {NewBest, "NUOVO MEGLIO"},
            {NewMap, "SBLOCCA NUOVA MAPPA"},
            {MapUnlocked, "MAPPA SBLOCCATA"},
            {BonusScore, "PUNTEGGIO BONUS"},
            {Level, "LIVELLO"},
            {Completed, "COMPLETATO!"},
            {Revive, "RIVIVERE?"},
            {TapToSkip, "TOCCA PER SALTA"},
            {Skins, "PELLI"},
            {Balls, "PALLA"},
            {Walls, "PARETES"},
            {Frames, "CORNICE"},
            {NewBallUnlocked, "NUOVA PALLA SBLOCCATA"},
            {NewWallUnlocked, "NUOVO MURO SBLOCCATO"},
            {NewFrameUnlocked, "NUOVA CORNICE SBLOCCATA"},
            {Constants.TotalPlay, "Gioca {0} giochi"},
            {Constants.TotalExplodeBomb, "Esplodere {0} bombe"},
            {Constants.TotalCombo, "Fai {0} combo"},
            {Constants.TotalRevive, "Rivivi {0} volte"},
            {"VoodooSauce.Premium", "Acquista premium"},
            {Constants.TotalDestroyedBall, "Distruggi la palla {0}"},
            {Constants.TotalTime, "Esplodere {0} palle \"tempo\""},
            {"BestScore", "Segnare {0} punti in una partita"},
            {Constants.TotalScore, "Segna {0} punti"},
            {Constants.SequenceComboNumber, "Fai {0} combo di fila"},
            {Constants.CompletedLevelsInRow, "Completa {0} livelli di fila"},
            {Constants.ComeBackTomorrow, "Ritorna domani"},
            {Constants.TotalShoot, "Spara {0} volte"},
            {Constants.TotalLevelComplete, "Completa i livelli {0}"},
            {Challenge, "SFIDA"},
            {Challenges, "SFIDE"},
            {Start, "INIZIARE"},
            {Retry, "RIPROVARE"},
            {Pause, "PAUSA"},
            {Settings, "IMPOSTAZIONI"},
            {TapToPlay,"TOCCA PER GIOCARE" }
        });

        // For example, when Application.systemLanguage is Spanish, GetString(Start) finds Spanish
        // in Dict and returns "COMENZAR" from this table. GetString(Level) returns "¡NIVEL"
        // exactly as stored, because the method applies no changes to the text.
        Dict.Add(SystemLanguage.Spanish, new Dictionary<string, string>
        {
            {Best, "MEJOR"},
            {TapToRestart, "TOCA PARA REINICIAR"},
            {Combo, "COMBO"},
            {NewBest, "NUEVO MEJOR"},
            {NewMap, "DESBLOQUEAR NUEVO MAPA"},
            {MapUnlocked, "MAPA DESBLOQUEADO"},
            {BonusScore, "PUNTUACIÓN DE BONIFICACIÓN"},
            {Level, "¡NIVEL"},
            {Completed, "COMPLETADO!"},
            {Revive, "REANIMAR?"},
            {TapToSkip, "TOQUE PARA SALTAR"},
            {Skins, "PIEL"},
            {Balls, "PELOTA"},
            {Walls, "PAREDES"},
            {Frames, "MARCOS"},
            {NewBallUnlocked, "NUEVA PELOTA DESBLOQUEADA"},
            {NewWallUnlocked, "NUEVO MURO DESBLOQUEADO"},
            {NewFrameUnlocked, "NUEVO MARCO DESBLOQUEADO"},
            {Constants.TotalPlay, "Jugar {0} juegos"},
            {Constants.TotalExplodeBomb, "Explotar {0} bombas"},
            {Constants.TotalCombo, "Hacer combinaciones de {0}"},
            {Constants.TotalRevive, "Revivir {0} veces"},
            {"VoodooSauce.Premium", "Comprar premium"},
            {Constants.TotalDestroyedBall, "Destruir {0} bolas"},
            {Constants.TotalTime, "Explotar {0} bolas de \"tiempo\""},
            {"BestScore", "Puntuación de {0} puntos en un juego"},
            {Constants.TotalScore, "Puntuación {0} puntos"},
            {Constants.SequenceComboNumber, "Hacer {0} combos en una fila"},
            {Constants.CompletedLevelsInRow, "Completa {0} niveles en una fila"},
            {Constants.ComeBackTomorrow, "Vuelve mañana"},
            {Constants.TotalShoot, "Dispara {0} veces"},
            {Constants.TotalLevelComplete, "Completa los niveles de {0}"},
            {Challenge, "RETO"},
            {Challenges, "DESAFÍOS"},
            {Start, "COMENZAR"},
            {Retry, "REVER"},
            {Pause, "PAUSA"},
            {Settings, "AJUSTES"},
            {TapToPlay,"TOQUE PARA JUGAR" }
        });

        // A single SystemLanguage.Portuguese entry serves every device that reports Portuguese.
        // Values such as "Comprar premium" repeat text from other tables, but lookups are separate
        // per language, so each table needs its own copy of shared text.
        Dict.Add(SystemLanguage.Portuguese, new Dictionary<string, string>
        {
            {Best, "MELHOR"},
            {TapToRestart, "TOQUE PARA REINICIAR"},
            {Combo, "COMBO"},
            {NewBest, "NOVO MELHOR"},
            {NewMap, "DESBLOQUEAR NOVO MAPA"},
            {MapUnlocked, "MAPA DESBLOQUEADO"},
            {BonusScore, "PONTUAÇÃO DE BÔNUS"},
            {Level, "NÍVEL"},
            {Completed, "CONCLUÍDO!"},
            {Revive, "REVIVER?"},
            {TapToSkip, "TAP PARA PASSAR"},
            {Skins, "PELES"},
            {Balls, "BOLA"},
            {Walls, "PAREDES"},
            {Frames, "QUADROS"},
            {NewBallUnlocked, "NOVA BOLA DESTRAVADA"},
            {NewWallUnlocked, "NOVA PAREDE DESBLOQUEADA"},
            {NewFrameUnlocked, "NOVO QUADRO DESBLOQUEADO"},
            {Constants.TotalPlay, "Jogar {0} jogos"},
            {Constants.TotalExplodeBomb, "Explodir {0} bombas"},
            {Constants.TotalCombo, "Faça {0} combos"},
            {Constants.TotalRevive, "Revive {0} vezes"},
            {"VoodooSauce.Premium", "Comprar premium"},
            {Constants.TotalDestroyedBall, "Destruir {0} bola"},
            {Constants.TotalTime, "Exploda {0} bolas \"time\""},
            {"BestScore", "Pontuação {0} pontos em um jogo"},
            {Constants.TotalScore, "Pontuação {0} pontos"},
            {Constants.SequenceComboNumber, "Faça {0} combos em uma linha"},
            {Constants.CompletedLevelsInRow, "Complete {0} níveis seguidos"},
            {Constants.ComeBackTomorrow, "Volte amanhã"},
            {Constants.TotalShoot, "Atire {0} vezes"},
            {Constants.TotalLevelComplete, "Completar {0} níveis"},
            {Challenge, "DESAFIO"},
            {Challenges, "DESAFIOS"},
            {Start, "COMEÇAR"},
            {Retry, "TENTE NOVAMENTE"},
            {Pause, "PAUSA"},
            {Settings, "CONFIGURAÇÕES"},
            {TapToPlay,"TOQUE PARA JOGAR" }
        });

        // Several Japanese templates start with {0}, because word order differs from English.
        // Callers must format the number into the template and not prepend or append it to the
        // text themselves. Otherwise these lines would read in the wrong order.
        Dict.Add(SystemLanguage.Japanese, new Dictionary<string, string>
        {
            {Best, "ベスト"},
            {TapToRestart, "タップして再起動する"},
            {Combo, "コンボ"},
            {NewBest, "新しいベスト"},
            {NewMap, "新しい地図のロックを解除"},
            {MapUnlocked, "マップアンロック"},
            {BonusScore, "ボーナススコア"},
            {Level, "レベル"},
            {Completed, "完了!"},
            {Revive, "復活する?"},
            {TapToSkip, "スキップする"},
            {Skins, "スキン"},
            {Balls, "玉"},
            {Walls, "壁"},
            {Frames, "フレーム"},
            {NewBallUnlocked, "新しいボールがロックされていない"},
            {NewWallUnlocked, "新しい壁がロックされていない"},
            {NewFrameUnlocked, "新しいフレームがロックされていません"},
            {Constants.TotalPlay, "{0}ゲームをする"},
            {Constants.TotalExplodeBomb, "{0}爆弾を爆発させる"},
            {Constants.TotalCombo, "{0}をコンボにする"},
            {Constants.TotalRevive, "{0}回復活する"},
            {"VoodooSauce.Premium", "プレミアムを購入"},
            {Constants.TotalDestroyedBall, "{0}ボールを破壊する"},
            {Constants.TotalTime, "{0} \"タイム\"ボールを爆発させる"},
            {"BestScore", "ゲームの得点{0}"},
            {Constants.TotalScore, "スコア{0}ポイント"},
            {Constants.SequenceComboNumber, "行内で{0}のコンボを作る"},
            {Constants.CompletedLevelsInRow, "行の{0}レベルを完了"},
            {Constants.ComeBackTomorrow, "明日戻ってきます"},
            {Constants.TotalShoot, "{0}回撮影する"},
            {Constants.TotalLevelComplete, "完全な{0}レベル"},
            {Challenge, "チャレンジ"},
            {Challenges, "チャレンジ"},
            {Start, "始める"},
            {Retry, "リトライ"},
            {Pause, "一時停止する"},
            {Settings, "設定"},
            {TapToPlay,"タップして再生する" }
        });

        // Traditional and Simplified Chinese are separate SystemLanguage values, and each needs
        // its own table. A device reporting the general SystemLanguage.Chinese value matches
        // neither entry and goes to the English path in GetString. Quote marks inside these
        // strings are the full-width characters themselves, so they need no escaping.
        Dict.Add(SystemLanguage.ChineseTraditional, new Dictionary<string, string>
        {
            {Best, "最好"},
            {TapToRestart, "點擊重新啟動"},
            {Combo, "二合一"},
            {NewBest, "新的最好的"},
            {NewMap, "解鎖新的地圖"},
            {MapUnlocked, "地圖解鎖"},
            {BonusScore, "獎金分數"},
            {Level, "等級"},
            {Completed, "完成!"},
            {Revive, "復活?"},
            {TapToSkip, "點擊跳過"},
            {Skins, "皮"},
            {Balls, "球"},
            {Walls, "牆壁"},
            {Frames, "框架"},
            {NewBallUnlocked, "新球解鎖"},
            {NewWallUnlocked, "新牆解鎖"},
            {NewFrameUnlocked, "新的框架解鎖"},
            {Constants.TotalPlay, "玩{0}場比賽"},
            {Constants.TotalExplodeBomb, "爆炸{0}炸彈"},
            {Constants.TotalCombo, "使{0}組合"},
            {Constants.TotalRevive, "恢復{0}次"},
            {"VoodooSauce.Premium", "購買溢價"},
            {Constants.TotalDestroyedBall, "破壞{0}球"},
            {Constants.TotalTime, "爆炸{0}個“時間”球"},
            {"BestScore", "在遊戲中得分{0}"},
            {Constants.TotalScore, "得分{0}點"},
            {Constants.SequenceComboNumber, "使{0}連續組合"},
            {Constants.CompletedLevelsInRow, "完成連續的{0}級別"},
            {Constants.ComeBackTomorrow, "明天再來"},
            {Constants.TotalShoot, "拍攝{0}次"},
            {Constants.TotalLevelComplete, "完成{0}級別"},
            {Challenge, "挑戰"},
            {Challenges, "挑戰"},
            {Start, "開始"},
            {Retry, "重試"},
            {Pause, "停顿"},
            {Settings, "設置"},
            {TapToPlay,"點擊播放" }
        });

        // Holds the same keys as the Traditional table, which is registered under a different
        // language value. Editing one of the two tables does not change the other.
        Dict.Add(SystemLanguage.ChineseSimplified, new Dictionary<string, string>
        {
            {Best, "最好"},
            {TapToRestart, "点击重新启动"},
            {Combo, "二合一"},
            {NewBest, "新的最好的"},
            {NewMap, "解锁新的地图"},
            {MapUnlocked, "地图解锁"},
            {BonusScore, "奖金分数"},
            {Level, "等级"},
            {Completed, "完成!"},
            {Revive, "复活?"},
            {TapToSkip, "点击跳过"},
            {Skins, "皮"},
            {Balls, "球"},
            {Walls, "墙壁"},
            {Frames, "框架"},
            {NewBallUnlocked, "新球解锁"},
            {NewWallUnlocked, "新墙解锁"},
            {NewFrameUnlocked, "新的框架解锁"},
            {Constants.TotalPlay, "玩{0}场比赛"},
            {Constants.TotalExplodeBomb, "爆炸{0}炸弹"},
            {Constants.TotalCombo, "使{0}组合"},
            {Constants.TotalRevive, "恢复{0}次"},
            {"VoodooSauce.Premium", "购买溢价"},
            {Constants.TotalDestroyedBall, "破坏{0}球"},
            {Constants.TotalTime, "爆炸{0}个“时间”球"},
            {"BestScore", "在游戏中得分{0}"},
            {Constants.TotalScore, "得分{0}点"},
            {Constants.SequenceComboNumber, "使{0}连续组合"},
            {Constants.CompletedLevelsInRow, "完成连续的{0}级别"},
            {Constants.ComeBackTomorrow, "明天再来"},
            {Constants.TotalShoot, "拍摄{0}次"},
            {Constants.TotalLevelComplete, "完成{0}级别"},
            {Challenge, "挑战"},
            {Challenges, "挑战"},
            {Start, "开始"},
            {Retry, "重試"},
            {Pause, "停頓"},
            {Settings, "设置"},
            {TapToPlay,"点击播放" }
        });

        // When the device reports Russian, GetString(Pause) returns "ПАУЗА". The TotalTime
        // template ends with a space after its closing quote, and GetString returns that space
        // unchanged because it does not trim.
        Dict.Add(SystemLanguage.Russian, new Dictionary<string, string>
        {
            {Best, "ЛУЧШИЙ"},
            {TapToRestart, "НАЖМИТЕ, ЧТОБЫ СНОВА НАЧАТЬ"},
            {Combo, "KOMBO"},
            {NewBest, "НОВЫЙ ЛУЧШИЙ"},
            {NewMap, "РАЗБЛОКИРОВАТЬ НОВУЮ КАРТУ"},
            {MapUnlocked, "КАРТА РАЗБЛОКИРОВАНА"},
            {BonusScore, "БОНУСНЫЙ БАЛ"},
            {Level, "УРОВЕНЬ"},
            {Completed, "ПРОЙДЕН!"},
            {Revive, "ВОЗРОЖДАТЬ?"},
            {TapToSkip, "КОСНУТЬСЯ, ЧТОБЫ ПРОПУСТИТЬ"},
            {Skins, "ОБОЛОЧКИ"},
            {Balls, "МЯЧИ"},
            {Walls, "СТЕНЫ"},
            {Frames, "РАМКИ"},
            {NewBallUnlocked, "ЗАПУСК НОВЫХ ШАРОВ"},
            {NewWallUnlocked, "НОВАЯ СТЕНА РАЗБЛОКИРОВАНА"},
            {NewFrameUnlocked, "НОВЫЙ РАМА РАЗБЛОКИРОВАНА"},
            {Constants.TotalPlay, "Играть {0} игр"},
            {Constants.TotalExplodeBomb, "Взорвать {0} бомб"},
            {Constants.TotalCombo, "Сделать {0} комбо"},
            {Constants.TotalRevive, "Востановись {0} раз"},
            {"VoodooSauce.Premium", "Купить премию"},
            {Constants.TotalDestroyedBall, "Уничтожить {0} шаров"},
            {Constants.TotalTime, "Взорвите {0} мячей \"времени\" "},
            {"BestScore", "Выбери {0} очков в игре"},
            {Constants.TotalScore, "Выбери {0} очков"},
            {Constants.SequenceComboNumber, "Сделать {0} комбо подряд"},
            {Constants.CompletedLevelsInRow, "Завершить {0} уровни подряд"},
            {Constants.ComeBackTomorrow, "Вернуться завтра"},
            {Constants.TotalShoot, "Стрелять {0} раз"},
            {Constants.TotalLevelComplete, "Полный уровень {0}"},
            {Challenge, "ВЫЗОВ"},
            {Challenges, "ВЫЗОВ"},
            {Start, "НАЧИНАТЬ"},
            {Retry, "СНОВА ПРОБОВАТЬ"},
            {Pause, "ПАУЗА"},
            {Settings, "НАСТРОЙКИ"},
            {TapToPlay,"КОСНУТЬСЯ, ЧТОБЫ ИГРАТЬ" }
        });

        // This is the last table added. Once the constructor returns, Dict holds eleven languages:
        // English, French, German, Italian, Spanish, Portuguese, Japanese, both Chinese variants,
        // Russian and Turkish. No shown code adds or removes entries afterwards.
        Dict.Add(SystemLanguage.Turkish, new Dictionary<string, string>
        {
            {Best, "EN IYI"},
            {TapToRestart, "YENIDEN BAŞLATMAK IÇIN TUŞLA"},
            {Combo, "KOMBO"},
            {NewBest, "YENI EN IYI"},
            {NewMap, "YENI HARITA AÇMAK"},
            {MapUnlocked, "HARITA AÇILDI."},
            {BonusScore, "BONUS PUANI"},
            {Level, "SEVIYE"},
            {Completed, "TAMAMLANDI!"},
            {Revive, "YENIDEN CANLAN?"},
            {TapToSkip, "TUŞLA VE GEÇ"},
            {Skins, "CILT"},
            {Balls, "TOPLAR"},
            {Walls, "DUVARLAR"},
            {Frames, "ÇERÇEVELER"},
            {NewBallUnlocked, "YENI TOP AÇILDI"},
            {NewWallUnlocked, "YENI DUVAR AÇILDI"},
            {NewFrameUnlocked, "YENI ÇERÇEVE AÇILDI"},
            {Constants.TotalPlay, "{0} defa oyna"},
            {Constants.TotalExplodeBomb, "{0} bombalari patlat"},
            {Constants.TotalCombo, "{0} kombo yapin"},
            {Constants.TotalRevive, "{0} kez yeniden canlan"},
            {"VoodooSauce.Premium", "Premium satin alin"},
            {Constants.TotalDestroyedBall, "{0} topu yok et"},
            {Constants.TotalTime, "{0} \"zaman\" topu patlat"},
            {"BestScore", "Bir oyunda {0} puan kazanin"},
            {Constants.TotalScore, "{0} paun kazanin"},
            {Constants.SequenceComboNumber, "{0} kombo arka arkaya oluştur"},
            {Constants.CompletedLevelsInRow, "Arka arkaya {0} seviyesini tamamlayın"},
            {Constants.ComeBackTomorrow, "Yarın tekrar oyna"},
            {Constants.TotalShoot, "{0} kez ateş et"},
            {Constants.TotalLevelComplete, "{0} seviyeleri tamamla"},
            {Challenge, "GÖREV"},
            {Challenges, "GÖREVLER"},
            {Start, "BAŞLA"},
            {Retry, "TEKRAR BAŞLA"},
            {Pause, "DURAKLAT"},
            {Settings, "AYARLAR"},
            {TapToPlay,"OYNAMAK İÇIN DOKUNUN" }
        });
    }

    /// <summary>
    /// Returns the raw stored text. A template entry still contains its {0}, and the caller must
    /// format it. The method needs no setup from the caller, because the static constructor has
    /// already filled the tables by the time this body runs.
    /// </summary>
    public static string GetString(string key)
    {
        // The language is read again on every call, so nothing is cached here. If the reported
        // language changes, the next call picks up the new table.
        var lang = Application.systemLanguage;
        // Any language without a table, for example SystemLanguage.Korean, goes to English. In
        // that case GetString(Level) returns "LEVEL", the same as on an English device. This check
        // costs one extra hash lookup before the indexer below.
        if (!Dict.ContainsKey(lang))
        {
            // Only the language falls back here; the key does not. English is always present
            // because the static constructor adds its table first.
            lang = SystemLanguage.English;
        }
        // The indexer throws KeyNotFoundException when the chosen table has no entry for the key,
        // and ArgumentNullException when the key is null. It never returns an empty or default
        // string for an unknown key, so callers must pass only keys that exist in every table.
        return Dict[lang][key];
    }
}
