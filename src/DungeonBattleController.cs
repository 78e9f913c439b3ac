/*
 * Runs a one-on-one battle between the player's character and a monster as a step-by-step text
 * log. Init, or InitWithOption which adds an opening move, builds the monster, reads the player's
 * equipment and item effects, and resets the shared BattleManager. Update starts the first step by
 * itself, then waits for Select to record a button press. Each press checks whether the player has
 * lost, the monster is beaten or the monster has outlasted its turn limit, and otherwise starts
 * the next step, so Attack and Defense take turns. Each step coroutine writes its lines with short
 * pauses and ends by showing a single 【つぎへ】 button. A win or the monster fleeing hands control
 * back to DungeonController and hides this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DungeonBattleController : MonoBehaviour {
    /// <summary>
    /// The step the battle is in. Update reads it on the next button press to decide which
    /// coroutine runs next.
    /// </summary>
    enum Phase {
        Command = 1,
        Upkeep,
        Attack,
        Defense,
        EscapeEnemy,
        Win,
        Lose,
        Option,
    }

    [SerializeField] DungeonController dungeonController;
    [SerializeField] GameObject field;
    [SerializeField] Text contents;
    [SerializeField] Text[] selects;

    CharacterObject ally;
    CharacterObject enemy;
    EquipmentItemModel equip;
    int monsterId;
    /// <summary>
    /// Monster hit points tracked here. The value is read from enemy.hp once in Init and is not
    /// written back. Attack and BattleOption lower it, and Update treats zero or less as a win.
    /// </summary>
    int enemyHp;
    Phase phase = Phase.Command;
    /// <summary>
    /// Index of a pending button press from Select, or -1 when none is waiting. Update consumes it
    /// and sets it back to -1.
    /// </summary>
    int select = -1;
    /// <summary>
    /// Pause in seconds between lines of battle text.
    /// </summary>
    float sleep = 0.01f;
    /// <summary>
    /// Opening move chosen before the fight. -1 means none, and 0 or above picks a message and an
    /// effect in bands of ten through getBattleOption and BattleOption.
    /// </summary>
    int option = -1;
    List<ItemEvent> itemEffects = new List<ItemEvent>();
    MonsterEventController monsterEventController;
    /// <summary>
    /// Set by a successful opening move in the 20 to 69 range, so that the first real turn is the
    /// ally's Attack rather than Defense.
    /// </summary>
    bool isFirstStrike;

    /// <summary>
    /// Init resets option to -1, so option has to be assigned after the Init call, as it is here.
    /// </summary>
    public void InitWithOption(CharacterObject ally, DungeonPlayerModel player, int monsterId, int option) {
        this.Init(ally, player, monsterId);
        this.option = option;
    }

    /// <summary>
    /// Resets phase, option and the first-strike flag along with the combatants, so each call
    /// starts a fresh encounter.
    /// </summary>
    public void Init(CharacterObject ally, DungeonPlayerModel player, int monsterId) {
        this.monsterId = monsterId;
        option = -1;
        isFirstStrike = false;
        phase = Phase.Command;
        this.ally = ally;
        enemy = CharacterObject.CreateMonster(monsterId);
        equip = player.GetEquipItem();
        itemEffects = player.GetBattleEffects();
        // BattleManager is reached through GetInstance. It supplies the random values and the turn
        // count used by every step below.
        BattleManager.GetInstance().Init(ally, enemy);
        enemyHp = enemy.hp;
        resetView();

        // Lookup may return null. Attack and Defense check for null before playing animations.
        monsterEventController = FindObjectOfType<MonsterEventController>();
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // StartCoroutine runs BattleOption up to its first yield immediately, so phase becomes
        // Option within this same call. The Command branch below is then skipped, which means the
        // initiative roll happens only when there is no opening move.
        if (phase == Phase.Command && 0 <= option) {
            StartCoroutine(BattleOption());
        }
        if (phase == Phase.Command) {
            // Initiative roll: each side adds a random roll to its technical value, and the ally
            // wins ties. Example: ally technical 3 rolling 2 gives 5, enemy technical 2 rolling 3
            // gives 5, so the ally attacks first.
            int allyProbability = ally.technical + RandomUtils.getInt(0, 6);
            int enemyProbability = enemy.technical + RandomUtils.getInt(0, 6);
            if (option < 0 && allyProbability >= enemyProbability) {
                StartCoroutine(Attack());
            } else {
                StartCoroutine(Defense());
            }
        } else {
            // Outside Command, nothing happens until Select records a press. The running coroutine
            // shows the button that leads here.
            if (select < 0) {
                return;
            }
            int index = select;
            select = -1;
            BattleResult result = BattleManager.GetInstance().CleanUp();
            // End conditions are checked after an Option, Attack or Defense step, so a monster that
            // the opening move defeats falls at once.
            if (phase == Phase.Option || phase == Phase.Attack || phase == Phase.Defense) {
                // A loss is tested before the monster's HP, so if both conditions hold, the battle
                // ends as a loss.
                if (dungeonController.dungeonPlayer.GetLife() <= 0) {
                    phase = Phase.Lose;
                    dungeonController.QuestEnd(false);
                    gameObject.SetActive(false);
                    return;
                }

                if (enemyHp <= 0) {
                    StartCoroutine(Win());
                    return;
                }

                // The monster flees once the turn count passes its winTurn. For example, with
                // winTurn 3 it stays while the count is 3 and escapes when the count reads 4.
                if (enemy.winTurn < BattleManager.GetInstance().GetTurn()) {
                    StartCoroutine(Escape());
                    return;
                }
            }

            // Attack hands over to Defense and Defense back to Attack, so after the opening the
            // sides alternate until one of the end checks above stops the loop.
            switch (phase) {
                case Phase.Option: {
                    if (isFirstStrike) {
                        StartCoroutine(Attack());
                    } else {
                        StartCoroutine(Defense());
                    }
                }
                break;
                case Phase.Command:
                    selectCommand(index);
                    break;
                case Phase.Attack:
                    selectAttack();
                    break;
                case Phase.Defense:
                    selectDefense();
                    break;
                // After the win or flee text, the next press closes the battle.
                case Phase.EscapeEnemy:
                case Phase.Win:
                    endState();
                    break;
            }
        }
    }

    public void Select(int index) {
        select = index;
    }

    void selectCommand(int index) {
        StartCoroutine(Attack());
    }

    void selectAttack() {
        StartCoroutine(Defense());
    }

    void selectDefense() {
        StartCoroutine(Attack());
    }

    /// <summary>
    /// Maps an option value to a message in bands of ten, from a charge at 0 to 9 up to watching
    /// warily at 70 and above. For example, 35 falls in the 30 to 39 band and gives the shout
    /// message, which has no {$target}.
    /// </summary>
    static string getBattleOption(int rand) {
        if (rand < 10) {
            return "{$target}におそいかかる！";
        } else if (rand < 20) {
            return "{$target}にいしをなげた！";
        } else if (rand < 30) {
            return "{$target}をよいしょした！";
        } else if (rand < 40) {
            return "おおごえでさけんだ！";
        } else if (rand < 50) {
            return "{$target}をちょうはつした！";
        } else if (rand < 60) {
            return "{$target}をばかにした！";
        } else if (rand < 70) {
            return "{$target}をくすぐった！";
        }
        return "ようすをみることにした..";
    }

    IEnumerator BattleOption() {
        phase = Phase.Option;
        BattleManager.GetInstance().Upkeep();
        resetView();
        yield return new WaitForSeconds(sleep);

        int rand = BattleManager.GetInstance().GetRandom();
        string text = string.Empty;
        text = "{$name}は{$option}\n\n";
        text = text.Replace("{$name}", StringUtil.GetNameTag(ally.name));
        text = text.Replace("{$option}", getBattleOption(option));
        text = text.Replace("{$target}", StringUtil.GetEnemyTag(enemy.name));
        contents.text += text;
        yield return new WaitForSeconds(sleep);

        // Options 0 to 19 try for direct damage with a fresh random r, and the move lands only
        // when r is odd. Adding 2 for options 0 to 9 keeps r's parity, so it raises the damage
        // without changing the odds. With option 5, r = 7 deals 9 damage, while r = 8 fails either
        // way.
        if (option < 20) {
            int r = BattleManager.GetInstance().GetRandom();
            if (option < 10) r += 2;
            if (r % 2 != 0) {
                contents.text += StringUtil.GetOrangeTag(r.ToString()) + "のダメージをあたえた！\n";
                enemyHp -= r;
                yield return new WaitForSeconds(sleep);
            } else {
                contents.text += "だが失敗してしまった..\n";
                yield return new WaitForSeconds(sleep);
                text = "魔物はこちらに気づき、{$name}におそいかかる！\n";
                text = text.Replace("{$name}", StringUtil.GetNameTag(ally.name));
                contents.text += text;
                yield return new WaitForSeconds(sleep);
            }

        } else if (option < 70) {
            int r = BattleManager.GetInstance().GetRandom();
            if (r % 3 != 0) {
                contents.text += "魔物はひるんでいる！\n";
                yield return new WaitForSeconds(sleep);
                text = "{$name}は先手を取った！\n";
                text = text.Replace("{$name}", StringUtil.GetNameTag(ally.name));
                contents.text += text;
                isFirstStrike = true;
                yield return new WaitForSeconds(sleep);
            } else {
                contents.text += "だが失敗してしまった..\n";
                yield return new WaitForSeconds(sleep);
                text = "魔物は怒り、{$name}におそいかかる！\n";
                text = text.Replace("{$name}", StringUtil.GetNameTag(ally.name));
                contents.text += text;
                yield return new WaitForSeconds(sleep);
            }
        } else {
            text = "魔物はこちらに気づき、{$name}におそいかかる！\n";
            text = text.Replace("{$name}", StringUtil.GetNameTag(ally.name));
            contents.text += text;
            yield return new WaitForSeconds(sleep);
        }

        // Shows only the first choice, as 【つぎへ】 at y -490, and clears and hides the other two. The
        // selects array must hold at least three entries. Every later step repeats this layout.
        int posY = -490;
        for (int i = 0; i < 3; ++i) {
            if (i >= 1) {
                selects[i].text = string.Empty;
                selects[i].enabled = false;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            } else {
                selects[i].text = "【つぎへ】";
                selects[i].enabled = true;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, posY);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Ally's turn. One random value picks both the ally's attack and, when something is equipped,
    /// the equipment's attack, and SumModel merges the two.
    /// </summary>
    IEnumerator Attack() {
        phase = Phase.Attack;
        BattleManager.GetInstance().Upkeep();
        resetView();
        yield return new WaitForSeconds(sleep);
        int rand = BattleManager.GetInstance().GetRandom();
        AttackModel attack = null;
        // The equip field is null when nothing is equipped, and then the ally's own attack is used
        // alone.
        if (null != equip) {
            attack = AttackModel.SumModel(ally.GetAttack(rand), equip.GetAttack(rand));
            Debug.Log(string.Format("rand:{0} param:{1}", rand, attack.param));
        } else {
            attack = ally.GetAttack(rand);
        }

        string text = string.Empty;
        text = "{$name}のこうげき！\n";
        text = text.Replace("{$name}", StringUtil.GetNameTag(ally.name));
        contents.text += text;
        yield return new WaitForSeconds(sleep);
        text = "「{$serif}」\n".Replace("{$serif}", attack.serifJp);
        contents.text += text;
        yield return new WaitForSeconds(sleep);
        text = "\n";
        contents.text += text;
        if (attack.IsDamageType()) {
            text = "　" + StringUtil.GetOrangeTag("＊ズバババッ＊") + "\n\n";
        } else if (attack.IsHealType()) {
            text = "　" + StringUtil.GetOrangeTag("＊テッテレー＊") + "\n\n";
        } else {
            text = "　" + StringUtil.GetOrangeTag("＊スカッ＊") + "\n\n";
        }
        contents.text += text;
        yield return new WaitForSeconds(sleep);

        // Damage plays the monster's hit animation and lowers the local enemyHp. Healing restores
        // the player's HP through DungeonController. Any other attack type has no effect beyond
        // the miss text.
        if (attack.IsDamageType()) {
            if (monsterEventController != null) {
                monsterEventController.Damage();
            }
            enemyHp -= attack.param;
        } else if (attack.IsHealType()) {
            dungeonController.HealHp(attack.param);
        }

        text = attack.ToBattleString() + "\n";
        text = text.Replace("{$target}", StringUtil.GetEnemyTag(enemy.name));
        contents.text += text;
        yield return new WaitForSeconds(sleep);

        if (attack.IsDamageType()) {
            // A random line from the monster's damageSerif is shown only when damage was dealt.
            int serifId = RandomUtils.getInt(0, enemy.damageSerif.Length);
            text = "「{$serif}」\n";
            text = text.Replace("{$serif}", enemy.damageSerif[serifId]);
            contents.text += text;
            yield return new WaitForSeconds(sleep);
        }


        int posY = -490;
        for (int i = 0; i < 3; ++i) {
            if (i >= 1) {
                selects[i].text = string.Empty;
                selects[i].enabled = false;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            } else {
                selects[i].text = "【つぎへ】";
                selects[i].enabled = true;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, posY);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Monster's turn. The same random value picks the enemy attack and is later passed to the item
    /// barrier check.
    /// </summary>
    IEnumerator Defense() {
        phase = Phase.Defense;
        BattleManager.GetInstance().Upkeep();
        resetView();
        yield return new WaitForSeconds(sleep);

        string text = string.Empty;
        int index = BattleManager.GetInstance().GetRandom();
        AttackModel attack = enemy.GetAttack(index);
        // The attack text is a template: {$name} becomes the monster, {$target} becomes the ally,
        // and each {$sound.*} tag becomes a sound effect.
        text = attack.serifJp;
        text = text.Replace("{$name}", StringUtil.GetEnemyTag(enemy.name));
        text = text.Replace("{$target}", StringUtil.GetNameTag(ally.name));
        text = text.Replace("{$sound.fang}", "　" + StringUtil.GetOrangeTag("＊ザシュッ＊"));
        text = text.Replace("{$sound.kick}", "　" + StringUtil.GetOrangeTag("＊バキッ！＊"));
        text = text.Replace("{$sound.blow}", "　" + StringUtil.GetOrangeTag("＊バキッ！＊"));
        text = text.Replace("{$sound.fire}", "　" + StringUtil.GetOrangeTag("＊ゴォオオオオ！＊"));
        contents.text += text;
        yield return new WaitForSeconds(sleep);
        if (monsterEventController != null) {
            monsterEventController.Attack();
        }
        text = "\n\n";
        contents.text += text;
        text = attack.ToBattleString() + "\n";
        text = text.Replace("{$target}", StringUtil.GetNameTag(ally.name));
        contents.text += text;

        // Only a hit with positive damage can be blocked, and only one randomly chosen item effect
        // is tried per hit. A successful barrier sets attack.param to 0 before the damage is
        // applied.
        if (0 < attack.param && 0 < itemEffects.Count) {
            ItemEvent itemEvent = itemEffects[RandomUtils.getInt(0, itemEffects.Count)];
            if (itemEvent.IsBarrier(index, attack.param)) {
                attack.param = 0;
                text = "おおっと！\nアイテムの効果で<color=#fca>ダメージ回避</color>！\n";
                contents.text += text;
            }
        }


        // Damage goes to the player's HP held by DungeonController, which Update reads back
        // through GetLife. The player is saved after every enemy turn.
        dungeonController.DamageHp(attack.param);
        DungeonPlayerModel.Save(dungeonController.dungeonPlayer);
        yield return new WaitForSeconds(sleep);

        int posY = -490;
        for (int i = 0; i < 3; ++i) {
            if (i >= 1) {
                selects[i].text = string.Empty;
                selects[i].enabled = false;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            } else {
                selects[i].text = "【つぎへ】";
                selects[i].enabled = true;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, posY);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Monster flees: event objects are removed and the phase is set so that the next press runs
    /// endState.
    /// </summary>
    IEnumerator Escape() {
        dungeonController.RemoveEventObjects();
        phase = Phase.EscapeEnemy;
        resetView();
        yield return new WaitForSeconds(sleep);

        string text = string.Empty;
        text = "{$name}はにげだした！\n";
        text = text.Replace("{$name}", StringUtil.GetEnemyTag(enemy.name));
        contents.text += text;
        yield return new WaitForSeconds(sleep);

        int posY = -490;
        for (int i = 0; i < 3; ++i) {
            if (i >= 1) {
                selects[i].text = string.Empty;
                selects[i].enabled = false;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            } else {
                selects[i].text = "【つぎへ】";
                selects[i].enabled = true;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, posY);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Records the defeated monster on the player through AddMonster before showing the victory
    /// text.
    /// </summary>
    IEnumerator Win() {
        dungeonController.RemoveEventObjects();
        dungeonController.dungeonPlayer.AddMonster(monsterId);
        phase = Phase.Win;
        resetView();
        yield return new WaitForSeconds(sleep);

        string text = string.Empty;
        text = "{$name}は{$enemy}をたおした！\n";
        text = text.Replace("{$name}", StringUtil.GetNameTag(ally.name));
        text = text.Replace("{$enemy}", StringUtil.GetEnemyTag(enemy.name));
        contents.text += text;
        yield return new WaitForSeconds(sleep);

        int posY = -490;
        for (int i = 0; i < 3; ++i) {
            if (i >= 1) {
                selects[i].text = string.Empty;
                selects[i].enabled = false;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            } else {
                selects[i].text = "【つぎへ】";
                selects[i].enabled = true;
                selects[i].rectTransform.anchoredPosition = new Vector2(0, posY);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Returns control to DungeonController and hides the battle object.
    /// </summary>
    void endState() {
        dungeonController.OnPopState();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the choices and the whole log, so each step's text replaces the previous step's text
    /// instead of piling up.
    /// </summary>
    void resetView() {
        for (int i = 0; i < 3; ++i) {
            selects[i].text = string.Empty;
            selects[i].enabled = false;
            selects[i].rectTransform.anchoredPosition = new Vector2(0, 0);
        }
        contents.text = string.Empty;
    }
}
