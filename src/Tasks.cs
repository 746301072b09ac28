/*
 * Draws the camp task page for the follower currently selected in the camping screen, and keeps
 * herbalism and preserving assignments in line with the camp's stores. The constructor caches the
 * scene objects the page reads and writes, chiefly the camping GUI, which owns the follower list,
 * the selected follower, layout metrics, helper calls that clear other kinds of work, and the
 * guard, patrol and hunt probabilities. TasksGUI uses Unity's immediate-mode GUI, so each call
 * lays out, paints and handles clicks in one pass. It returns the tooltip for the hovered task
 * label. TaskUpdate is a separate pass over all followers. The Auto Assign button uses
 * GetSkillCheckProbability to refresh the three probabilities directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Besides cached scene references, this class keeps only the scroll offset, the last tooltip and a
/// scratch style. Follower task choices live on the Follower objects, and whether a contextual task
/// is free lives as a bool per key in PlayerInfo.ListContextualTask.
/// </summary>
public class Tasks
{
    private CampingSystemGUI campingSystemGUI;
    private GUIStyleLibrary guiStyleLib;
    /// <summary>
    /// Cleared at the start of every TasksGUI call and set only while the mouse is over a fixed
    /// task label, so the caller gets an empty string when nothing relevant is hovered.
    /// </summary>
    private string tooltiptext;
    private Tooltips tooltipsbase;
    private PlayerInfo _playerInfo;
    private GamePlay gameplay;
    private GameObject camera;
    /// <summary>
    /// Kept between TasksGUI calls because GUI.BeginScrollView needs the previous offset passed
    /// back in to preserve the contextual list's scroll state.
    /// </summary>
    private Vector2 scrollviewposition;
    /// <summary>
    /// Looked up lazily on first draw rather than in the constructor, so the options menu object
    /// only has to exist once the page is first drawn.
    /// </summary>
    private LanguageHandler _languageHandler;
    /// <summary>
    /// Every value of the Task enum, listed in the order Enum.GetValues returns them (sorted by
    /// underlying value). That order sets both the layout of the two-column grid and the loop order
    /// in TaskUpdate.
    /// </summary>
    private Array tasksArray;
    private List<string> tasksArrayStrings;
    /// <summary>
    /// Scratch style reused by both label loops. It is reset to nameStyle for each row and switched
    /// to headlineStyle for the row that is currently assigned.
    /// </summary>
    private GUIStyle fontstyle;

    /// <summary>
    /// GameObject.Find only returns active objects and returns null otherwise, so constructing this
    /// before the named objects exist makes the GetComponent calls throw.
    /// </summary>
    public Tasks()
    {
        this.camera = GameObject.FindGameObjectWithTag("MainCamera");
        this.campingSystemGUI = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();
        this.guiStyleLib = GameObject.Find("GUIStyleLibrary").GetComponent<GUIStyleLibrary>();
        this.tooltipsbase = new Tooltips();
        this._playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        this.gameplay = GameObject.Find("GamePlay").GetComponent<GamePlay>();
        tasksArray = Enum.GetValues(typeof(Task));
    }

    /// <summary>
    /// Re-checks every follower's resource-bound assignment. A follower on Herbalism or Preserving
    /// keeps it only while the stores exceed what the other assigned followers already cover.
    /// Otherwise UnselectPreviousPostTask is called for that follower. Followers on any other task
    /// are skipped.
    /// </summary>
    public void TaskUpdate()
    {
        foreach (Follower follower in this.campingSystemGUI.listofFollowers)
        {
            foreach (Task task in tasksArray)
            {
                // The inner loop over all enum values only finds the one value equal to the
                // follower's task. The continue statements move on to the next enum value, not to
                // the next follower.
                if (task != Task.None && task == follower.taskAssigned)
                {
                    if (task == Task.Herbalism)
                    {
                        // Uses the team herbalism total minus this follower's own skill, i.e. what
                        // the others cover. Example: 5 herbs, total 8, follower skill 2 gives 6,
                        // which is not below 5, so the follower is unselected. With skill 4 it
                        // gives 4 < 5 and the follower stays. Zero herbs always unselects.
                        if (this._playerInfo.materialHerbs != 0 && this.campingSystemGUI.GetTotalHerbalism() - follower.SkillHerbalism < this._playerInfo.materialHerbs)
                        {
                            continue;
                        }
                        this.campingSystemGUI.UnselectPreviousPostTask(follower);
                    }
                    else if (task == Task.Preserving)
                    {
                        // Same test as herbalism, but the meat still available is the stock minus
                        // GetMeatConsumed, and hunting skill is the follower's contribution.
                        // Example: 10 meat, 4 consumed, total 7, skill 3 gives 4 < 6, so the
                        // follower keeps Preserving.
                        if (this._playerInfo.materialMeat != 0 && this.campingSystemGUI.GetPreserveTotalStats() - follower.SkillHunting < this._playerInfo.materialMeat - this.campingSystemGUI.GetMeatConsumed())
                        {
                            continue;
                        }
                        this.campingSystemGUI.UnselectPreviousPostTask(follower);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws, top to bottom: a header, a two-column grid of fixed tasks, the current area with its
    /// guard, patrol and hunt difficulties, a scrolling list of contextual tasks, and the Auto
    /// Assign button. Clicks assign tasks to campingSystemGUI.lastSelectedFollower during the same
    /// pass. Returns the hover tooltip text. pagewidth and pageheight are the drawable page size in
    /// pixels.
    /// </summary>
    public string TasksGUI(int pagewidth, int pageheight)
    {
        if (this._languageHandler == null)
        {
            this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }
        // Sets the shared skin first so that every control drawn below, including the Auto Assign
        // button, picks up the library's skin.
        GUI.skin = GUIStyleLibrary.Instance.guiskin;
        this.tooltiptext = string.Empty;
        string headerText = this._languageHandler.ShowTranslation("Tasks", LanguagesSupported.en, false);
        // Horizontal centre of the usable page, excluding the right-hand offset. The header, area
        // title, patrol heading and contextual title are centred on this point.
        float pageCenter = (float)((pagewidth - this.campingSystemGUI.rightPageLeftOffset) / 2);
        float headerWidth = this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(headerText)).x;
        float headerX = pageCenter - headerWidth / 2f;
        float headerY = (float)(4 * this.campingSystemGUI.margintop5) + this.campingSystemGUI.buttonGUIstyle.fixedHeight;
        GUI.Label(new Rect(headerX, headerY, this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(headerText)).x, this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(headerText)).y), headerText, this.campingSystemGUI.headerStyle);
        // posY tracks the next vertical position for trim lines and sections. It starts one header
        // height plus a margin down the page, independent of headerY used for the label itself.
        int posY = (int)this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(headerText)).y + this.campingSystemGUI.margintop5;
        this.campingSystemGUI.DrawTrimLine(pagewidth, posY, DialogGUI.TrimBarDirection.Down, 5);
        // The post-increment inside the argument moves posY down by one header height plus two
        // margins, so the two trim lines frame a band of that height. The same pattern is used for
        // the later section titles.
        this.campingSystemGUI.DrawTrimLine(pagewidth, posY += (int)this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(headerText)).y + 2 * this.campingSystemGUI.margintop5, DialogGUI.TrimBarDirection.Down, 5);
        int columnWidth = 0;
        // Tasks are laid out two per row, each column half the page width.
        columnWidth = pagewidth / 2;
        int column = 0;
        int taskIndex = 0;
        int rowY = 4 * this.campingSystemGUI.margintop5 + posY;
        int posX = this.campingSystemGUI.marginleft5;
        int columnsCount = 2;
        string taskTooltip = string.Empty;
        foreach (Task task in tasksArray)
        {
            // Example with marginleft5 5, tasksTextYOffset 20 and pagewidth 400: index 0 gets x
            // 25, and index 1 adds 200 and then 20 to that for x 245. Index 2 resets to 5 and then
            // adds 20 for x 25 on a new row. posX carries over from the previous iteration, so the
            // text offset is counted twice in the right column.
            column = taskIndex % columnsCount;
            if (column > 0 && taskIndex > 0)
            {
                posX += columnWidth;
            }
            else
            {
                posX = this.campingSystemGUI.marginleft5;
            }
            posX += this.campingSystemGUI.tasksTextYOffset;
            // Every even index after the first starts a new row, one nameStyle line height plus
            // two margins lower. rowY ends on the last row and later anchors the area section.
            if (taskIndex % columnsCount == 0 && taskIndex > 0)
            {
                rowY += (int)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent("Test")).y + 2 * this.campingSystemGUI.topmargin5;
            }
            // Saved so the dimming or highlight set for this row can be undone after its label is
            // drawn, leaving later controls unaffected.
            Color previousColor = GUI.color;
            bool isSelectable = true;
            if (task == Task.Herbalism)
            {
                taskTooltip = this._languageHandler.ShowTranslation("taskAlchemyFull", LanguagesSupported.en, false);
                // Herbalism is disabled when there are no herbs, the selected follower has no
                // herbalism skill, or current herbalism already matches or exceeds the herb stock.
                // When it is disabled, the tooltip explains why instead of describing the task.
                if (this._playerInfo.materialHerbs == 0 || this.campingSystemGUI.lastSelectedFollower.SkillHerbalism == 0 || this.campingSystemGUI.GetHerbalism() >= this._playerInfo.materialHerbs)
                {
                    // A shortage of herbs takes priority over a lack of skill. The skill message
                    // is shown only when herbs are available and the follower's skill is zero.
                    if (this._playerInfo.materialHerbs == 0 || this.campingSystemGUI.GetHerbalism() >= this._playerInfo.materialHerbs)
                    {
                        taskTooltip = this._languageHandler.ShowTranslation("insufficientHerbs", LanguagesSupported.en, false);
                    }
                    else
                    {
                        taskTooltip = this._languageHandler.ShowTranslation("insufficientSkill", LanguagesSupported.en, false);
                        // The insufficientSkill text is a template. [NAME] becomes the follower's
                        // given and family name, and [TASK] becomes the translated task name.
                        taskTooltip = taskTooltip.Replace("[NAME]", this.campingSystemGUI.lastSelectedFollower.followerGivenName + " " + this.campingSystemGUI.lastSelectedFollower.followerFamilyName);
                        taskTooltip = taskTooltip.Replace("[TASK]", this._languageHandler.ShowTranslation(task.ToString(), LanguagesSupported.en, false));
                    }
                    // Disabled tasks are drawn at 30% alpha and cannot be hovered into yellow or
                    // clicked. The same dimming is used for every disabled task below.
                    GUI.color = new Color(1f, 1f, 1f, 0.3f);
                    isSelectable = false;
                }
            }
            else if (task == Task.Preserving)
            {
                taskTooltip = this._languageHandler.ShowTranslation("taskPreservingFull", LanguagesSupported.en, false);
                // Mirrors the herbalism rule using meat: disabled with no meat, zero hunting
                // skill, or when preserving stats already reach the meat left after consumption.
                if (this._playerInfo.materialMeat == 0 || this.campingSystemGUI.lastSelectedFollower.SkillHunting == 0 || this.campingSystemGUI.GetPreserveStats() >= this._playerInfo.materialMeat - this.campingSystemGUI.GetMeatConsumed())
                {
                    if (this._playerInfo.materialMeat == 0 || this.campingSystemGUI.GetPreserveStats() >= this._playerInfo.materialMeat - this.campingSystemGUI.GetMeatConsumed())
                    {
                        taskTooltip = this._languageHandler.ShowTranslation("insufficientMeat", LanguagesSupported.en, false);
                    }
                    else
                    {
                        taskTooltip = this._languageHandler.ShowTranslation("insufficientSkill", LanguagesSupported.en, false);
                        taskTooltip = taskTooltip.Replace("[NAME]", this.campingSystemGUI.lastSelectedFollower.followerGivenName + " " + this.campingSystemGUI.lastSelectedFollower.followerFamilyName);
                        taskTooltip = taskTooltip.Replace("[TASK]", this._languageHandler.ShowTranslation(task.ToString(), LanguagesSupported.en, false));
                    }
                    GUI.color = new Color(1f, 1f, 1f, 0.3f);
                    isSelectable = false;
                }
            }
            else if (task == Task.Guarding)
            {
                taskTooltip = this._languageHandler.ShowTranslation("taskGuardingFull", LanguagesSupported.en, false);
                // Guarding, Hunting and Patrolling need only a non-zero matching skill. They have
                // no resource check.
                if (this.campingSystemGUI.lastSelectedFollower.SkillGuarding == 0)
                {
                    taskTooltip = this._languageHandler.ShowTranslation("insufficientSkill", LanguagesSupported.en, false);
                    taskTooltip = taskTooltip.Replace("[NAME]", this.campingSystemGUI.lastSelectedFollower.followerGivenName + " " + this.campingSystemGUI.lastSelectedFollower.followerFamilyName);
                    taskTooltip = taskTooltip.Replace("[TASK]", this._languageHandler.ShowTranslation(task.ToString(), LanguagesSupported.en, false));
                    GUI.color = new Color(1f, 1f, 1f, 0.3f);
                    isSelectable = false;
                }
            }
            else if (task == Task.Hunting)
            {
                taskTooltip = this._languageHandler.ShowTranslation("taskHuntingFull", LanguagesSupported.en, false);
                if (this.campingSystemGUI.lastSelectedFollower.SkillHunting == 0)
                {
                    taskTooltip = this._languageHandler.ShowTranslation("insufficientSkill", LanguagesSupported.en, false);
                    taskTooltip = taskTooltip.Replace("[NAME]", this.campingSystemGUI.lastSelectedFollower.followerGivenName + " " + this.campingSystemGUI.lastSelectedFollower.followerFamilyName);
                    taskTooltip = taskTooltip.Replace("[TASK]", this._languageHandler.ShowTranslation(task.ToString(), LanguagesSupported.en, false));
                    GUI.color = new Color(1f, 1f, 1f, 0.3f);
                    isSelectable = false;
                }
            }
            else if (task == Task.Patrolling)
            {
                taskTooltip = this._languageHandler.ShowTranslation("taskPatrollingFull", LanguagesSupported.en, false);
                if (this.campingSystemGUI.lastSelectedFollower.SkillPatrolling == 0)
                {
                    taskTooltip = this._languageHandler.ShowTranslation("insufficientSkill", LanguagesSupported.en, false);
                    taskTooltip = taskTooltip.Replace("[NAME]", this.campingSystemGUI.lastSelectedFollower.followerGivenName + " " + this.campingSystemGUI.lastSelectedFollower.followerFamilyName);
                    taskTooltip = taskTooltip.Replace("[TASK]", this._languageHandler.ShowTranslation(task.ToString(), LanguagesSupported.en, false));
                    GUI.color = new Color(1f, 1f, 1f, 0.3f);
                    isSelectable = false;
                }
            }
            else if (task == Task.None)
            {
                // The None entry has no tooltip, so hovering it clears the returned text.
                taskTooltip = string.Empty;
            }
            this.fontstyle = this.campingSystemGUI.nameStyle;
            // The currently assigned task is drawn yellow in the headline style. A later hover on
            // a selectable row sets the same colour.
            if (this.campingSystemGUI.lastSelectedFollower.taskAssigned == task)
            {
                GUI.color = this.guiStyleLib.TextColorYellow;
                this.fontstyle = this.campingSystemGUI.headlineStyle;
            }
            // Task names double as translation keys. None uses its own label key instead of its
            // enum name.
            string taskLabel = (task != Task.None) ? this._languageHandler.ShowTranslation(task.ToString(), LanguagesSupported.en, false) : this._languageHandler.ShowTranslation("taskNoneLabel", LanguagesSupported.en, false);
            Rect labelRect = new Rect((float)posX, (float)rowY, this.fontstyle.CalcSize(new GUIContent(taskLabel)).x + (float)(3 * this.campingSystemGUI.topmargin5), this.fontstyle.CalcSize(new GUIContent(taskLabel)).y + (float)(2 * this.campingSystemGUI.margintop5));
            // clickRect is larger than labelRect and reaches 3 topmargin5 to the left and above
            // it. A click also needs isHovered, which is set only inside labelRect, so it
            // registers only where the two rectangles overlap.
            Rect clickRect = new Rect((float)(posX - 3 * this.campingSystemGUI.topmargin5), (float)(rowY - 3 * this.campingSystemGUI.topmargin5), this.fontstyle.CalcSize(new GUIContent(taskLabel)).x + (float)(5 * this.campingSystemGUI.topmargin5), this.fontstyle.CalcSize(new GUIContent(task.ToString())).y + (float)(4 * this.campingSystemGUI.topmargin5));
            bool isHovered = false;
            // Selectable rows highlight on hover and can be clicked. Disabled rows still report
            // their tooltip so the player can see why they are blocked, but they keep their dimmed
            // colour and are never marked hovered.
            if (labelRect.Contains(Event.current.mousePosition) && isSelectable)
            {
                GUI.color = this.guiStyleLib.TextColorYellow;
                this.tooltiptext = taskTooltip;
                GUI.Label(labelRect, taskLabel, this.fontstyle);
                isHovered = true;
            }
            else if (labelRect.Contains(Event.current.mousePosition) && !isSelectable)
            {
                this.tooltiptext = taskTooltip;
                GUI.Label(labelRect, taskLabel, this.fontstyle);
            }
            else
            {
                GUI.Label(labelRect, taskLabel, this.fontstyle);
            }
            // Restores the colour from before this row, undoing dimming or highlighting before the
            // icon is drawn.
            GUI.color = previousColor;
            if (this.campingSystemGUI.lastSelectedFollower != null)
            {
                // Reacts on MouseUp inside the click area only when the row was hovered in this
                // same pass, so disabled tasks ignore clicks.
                if (Event.current.type == EventType.MouseUp && clickRect.Contains(Event.current.mousePosition) && isHovered)
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundDialogChoice);
                    }
                    // A fixed task replaces any craft, invention or treatment work the follower
                    // had, so those are cleared before the new task is stored.
                    this.campingSystemGUI.UnselectPreviousCraftTask();
                    this.campingSystemGUI.UnassignInventionDevelopment();
                    this.campingSystemGUI.UnselectPreviousTreatmentTask();
                    this.campingSystemGUI.lastSelectedFollower.taskAssigned = task;
                    this.campingSystemGUI.lastSelectedFollower.CurrentAction = Actions.Tasks;
                    // Choosing None also calls the parameterless UnselectPreviousPostTask.
                    if (this.campingSystemGUI.lastSelectedFollower.taskAssigned == Task.None)
                    {
                        this.campingSystemGUI.UnselectPreviousPostTask();
                    }
                    // Picking a fixed task frees the follower's contextual task. Its entry in
                    // ListContextualTask goes back to true (free to pick), but only if the key
                    // still exists, then the follower's contextual slot is reset to the None name.
                    if (this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned != ContextualTasks.None.ToString() && this._playerInfo.ListContextualTask.ContainsKey(this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned))
                    {
                        this._playerInfo.ListContextualTask[this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned] = true;
                    }
                    this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned = ContextualTasks.None.ToString();
                    // Called last, after the task, action and contextual slot have all been
                    // updated.
                    this.campingSystemGUI.UpdateProbabilities();
                }
                if (this.campingSystemGUI.lastSelectedFollower.taskAssigned == task)
                {
                    // Marks the assigned task with the choice icon to the left of its label,
                    // spaced by GenericIcon's width plus a margin and roughly centred on the text
                    // line.
                    GUI.DrawTexture(new Rect((float)posX - this.campingSystemGUI.GenericIcon.width - (float)this.campingSystemGUI.marginleft5, (float)rowY + (float)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent(task.ToString())).y / 2f - (float)(this.campingSystemGUI.ChoiceGenericIcon.width / 2), (float)this.campingSystemGUI.ChoiceGenericIcon.width, (float)this.campingSystemGUI.ChoiceGenericIcon.height), this.campingSystemGUI.ChoiceGenericIcon);
                }
            }
            taskIndex++;
        }
        // The area name is translated through its enum name. The title sits below the last task
        // row, centred like the header.
        string sectionTitle = this._languageHandler.ShowTranslation("Area", LanguagesSupported.en, false) + ": " + this._languageHandler.ShowTranslation(this._playerInfo.CurrentWorldArea.ToString(), LanguagesSupported.en, false);
        GUI.Label(new Rect((float)((pagewidth - this.campingSystemGUI.rightPageLeftOffset) / 2) - this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).x / 2f, (float)rowY + (float)((int)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent("Test")).y) + (float)(3 * this.campingSystemGUI.margintop5), this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).x, this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).y), sectionTitle, this.campingSystemGUI.headerStyle);
        // Band below the task grid: starts one line plus two margins under the last row, then the
        // same trim-line pair as the header.
        posY = rowY + (int)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent("Test")).y + 2 * this.campingSystemGUI.topmargin5;
        this.campingSystemGUI.DrawTrimLine(pagewidth, posY, DialogGUI.TrimBarDirection.Down, 5);
        this.campingSystemGUI.DrawTrimLine(pagewidth, posY += (int)this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).y + 2 * this.campingSystemGUI.margintop5, DialogGUI.TrimBarDirection.Down, 5);
        posY += 3 * this.campingSystemGUI.margintop5;
        string guardTitle = this._languageHandler.ShowTranslation("Guard difficulty", LanguagesSupported.en, false);
        string patrolTitle = this._languageHandler.ShowTranslation("Patrol difficulty", LanguagesSupported.en, false);
        string huntTitle = this._languageHandler.ShowTranslation("Hunt difficulty", LanguagesSupported.en, false);
        // Three headings share one line: guard left-aligned, patrol centred, and hunt
        // right-aligned to the usable page edge with a two-margin inset.
        GUI.Label(new Rect((float)(2 * this.campingSystemGUI.margintop5), (float)posY, this.guiStyleLib.headline16Style.CalcSize(new GUIContent(guardTitle)).x, this.guiStyleLib.headline16Style.CalcSize(new GUIContent(guardTitle)).y), new GUIContent(guardTitle), this.guiStyleLib.headline16Style);
        GUI.Label(new Rect((float)((pagewidth - this.campingSystemGUI.rightPageLeftOffset) / 2) - this.guiStyleLib.headline16Style.CalcSize(new GUIContent(patrolTitle)).x / 2f, (float)posY, this.guiStyleLib.headline16Style.CalcSize(new GUIContent(patrolTitle)).x, this.guiStyleLib.headline16Style.CalcSize(new GUIContent(patrolTitle)).y), new GUIContent(patrolTitle), this.guiStyleLib.headline16Style);
        GUI.Label(new Rect((float)(pagewidth - this.campingSystemGUI.rightPageLeftOffset - 2 * this.campingSystemGUI.margintop5) - this.guiStyleLib.headline16Style.CalcSize(new GUIContent(huntTitle)).x, (float)posY, this.guiStyleLib.headline16Style.CalcSize(new GUIContent(huntTitle)).x, this.guiStyleLib.headline16Style.CalcSize(new GUIContent(huntTitle)).y), new GUIContent(huntTitle), this.guiStyleLib.headline16Style);
        posY += (int)this.guiStyleLib.headline16Style.CalcSize(new GUIContent(guardTitle)).y + this.campingSystemGUI.margintop5;
        Color difficultyPreviousColor = GUI.color;
        // Difficulty colours: Low green, Medium yellow, High red. Any other value leaves the
        // colour as it was, which for the patrol and hunt switches is the colour set for the
        // previous value.
        switch (this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard)
        {
            case WorldAreaDifficulties.Low:
                GUI.color = this.guiStyleLib.TextColorGreen;
                break;
            case WorldAreaDifficulties.Medium:
                GUI.color = this.guiStyleLib.TextColorYellow;
                break;
            case WorldAreaDifficulties.High:
                GUI.color = this.guiStyleLib.TextColorRed;
                break;
        }
        // Each difficulty word is centred under its heading: heading x plus half the heading width
        // minus half the word's width.
        GUI.Label(new Rect((float)(2 * this.campingSystemGUI.margintop5) + this.guiStyleLib.headline16Style.CalcSize(new GUIContent(guardTitle)).x / 2f - this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard.ToString())).x / 2f, (float)posY, this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard.ToString(), LanguagesSupported.en, false))).x, this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard.ToString(), LanguagesSupported.en, false))).y), new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard.ToString(), LanguagesSupported.en, false)), this.guiStyleLib.headline14Style);
        switch (this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol)
        {
            case WorldAreaDifficulties.Low:
                GUI.color = this.guiStyleLib.TextColorGreen;
                break;
            case WorldAreaDifficulties.Medium:
                GUI.color = this.guiStyleLib.TextColorYellow;
                break;
            case WorldAreaDifficulties.High:
                GUI.color = this.guiStyleLib.TextColorRed;
                break;
        }
        GUI.Label(new Rect((float)((pagewidth - this.campingSystemGUI.rightPageLeftOffset) / 2) - this.guiStyleLib.headline16Style.CalcSize(new GUIContent(patrolTitle)).x / 2f + this.guiStyleLib.headline16Style.CalcSize(new GUIContent(patrolTitle)).x / 2f - this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol.ToString())).x / 2f, (float)posY, this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol.ToString(), LanguagesSupported.en, false))).x, this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol.ToString(), LanguagesSupported.en, false))).y), new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol.ToString(), LanguagesSupported.en, false)), this.guiStyleLib.headline14Style);
        switch (this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt)
        {
            case WorldAreaDifficulties.Low:
                GUI.color = this.guiStyleLib.TextColorGreen;
                break;
            case WorldAreaDifficulties.Medium:
                GUI.color = this.guiStyleLib.TextColorYellow;
                break;
            case WorldAreaDifficulties.High:
                GUI.color = this.guiStyleLib.TextColorRed;
                break;
        }
        GUI.Label(new Rect((float)(pagewidth - this.campingSystemGUI.rightPageLeftOffset - 2 * this.campingSystemGUI.margintop5) - this.guiStyleLib.headline16Style.CalcSize(new GUIContent(huntTitle)).x + this.guiStyleLib.headline16Style.CalcSize(new GUIContent(huntTitle)).x / 2f - this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt.ToString(), LanguagesSupported.en, false))).x / 2f, (float)posY, this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt.ToString(), LanguagesSupported.en, false))).x, this.guiStyleLib.headline14Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt.ToString(), LanguagesSupported.en, false))).y), new GUIContent(this._languageHandler.ShowTranslation(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt.ToString(), LanguagesSupported.en, false)), this.guiStyleLib.headline14Style);
        // Restores the colour saved before the difficulty row so the contextual title and list are
        // not tinted.
        GUI.color = difficultyPreviousColor;
        sectionTitle = this._languageHandler.ShowTranslation("Contextual", LanguagesSupported.en, false);
        GUI.Label(new Rect((float)((pagewidth - this.campingSystemGUI.rightPageLeftOffset) / 2) - this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).x / 2f, (float)posY + (float)((int)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent("Test")).y) + (float)(3 * this.campingSystemGUI.margintop5), this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).x, this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).y), sectionTitle, this.campingSystemGUI.headerStyle);
        posY += (int)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent("Test")).y + 2 * this.campingSystemGUI.topmargin5;
        this.campingSystemGUI.DrawTrimLine(pagewidth, posY, DialogGUI.TrimBarDirection.Down, 5);
        this.campingSystemGUI.DrawTrimLine(pagewidth, posY += (int)this.campingSystemGUI.headerStyle.CalcSize(new GUIContent(sectionTitle)).y + 2 * this.campingSystemGUI.margintop5, DialogGUI.TrimBarDirection.Down, 5);
        // Measures the contextual list before drawing it, because BeginScrollView needs the full
        // content height up front. Each entry adds one text line plus a margin, then its wrapped
        // description plus two margins, which matches the spacing used when the entries are drawn.
        int contentHeight = 4 * this.campingSystemGUI.margintop5;
        // Auto Assign sits at the bottom-left, one margin above the bottom info bar. Its top edge
        // also limits the scroll view's height.
        Rect autoAssignRect = new Rect((float)this.campingSystemGUI.marginleft5, (float)(pageheight - this.campingSystemGUI.bottomInfoBar - this.campingSystemGUI.margintop5) - this.campingSystemGUI.buttonGUIstyle.fixedHeight, this.campingSystemGUI.buttonGUIstyle.fixedWidth, this.campingSystemGUI.buttonGUIstyle.fixedHeight);
        foreach (string key in this._playerInfo.ListContextualTask.Keys)
        {
            string description = string.Empty;
            contentHeight += (int)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent("T")).y + this.campingSystemGUI.margintop5;
            // Descriptions are chosen by substring. A key matching none of these phrases gets an
            // empty description, and if several match, the last matching test wins.
            if (key.Contains("Arrange memorial service for"))
            {
                description = this._languageHandler.ShowTranslation("descrArrangememorialservicefor", LanguagesSupported.en, false);
            }
            if (key.Contains("Repair the cannon"))
            {
                description = this._languageHandler.ShowTranslation("descrRepairCannon", LanguagesSupported.en, false);
            }
            if (key.Contains("Repair broken equipment"))
            {
                description = this._languageHandler.ShowTranslation("descrRepairbrokenequipment", LanguagesSupported.en, false);
            }
            if (key.Contains("Consolidate your maps of the"))
            {
                description = this._languageHandler.ShowTranslation("descrConsolidateyourmapsofthe", LanguagesSupported.en, false);
            }
            if (key.Contains("Go fishing"))
            {
                description = this._languageHandler.ShowTranslation("descrGo_fishing", LanguagesSupported.en, false);
            }
            if (key.Contains("Explore nearby caverns"))
            {
                description = this._languageHandler.ShowTranslation("descrExplore_nearby_caverns", LanguagesSupported.en, false);
            }
            if (key.Contains("Harvest medical herbs"))
            {
                description = this._languageHandler.ShowTranslation("descrHarvest_medical_herbs", LanguagesSupported.en, false);
            }
            if (key.Contains("Raid burial grounds"))
            {
                description = this._languageHandler.ShowTranslation("descrRaid_burial_grounds", LanguagesSupported.en, false);
            }
            int descriptionHeight = 0;
            // Only the wrapped height is used here. The text is wrapped to the width between the
            // text offset and the right page offset, the same as in the drawing loop.
            GUIStyleLibrary.ParseText(description, GUIStyleLibrary.Instance.headline13Style, this.campingSystemGUI.tasksTextYOffset, pagewidth - this.campingSystemGUI.tasksTextYOffset - this.campingSystemGUI.rightPageLeftOffset, out descriptionHeight);
            contentHeight += descriptionHeight + 2 * this.campingSystemGUI.margintop5;
        }
        int scrollWidth = pagewidth - this.campingSystemGUI.rightPageLeftOffset - this.campingSystemGUI.scrollBarOffsetRight;
        // The visible height reduces to autoAssignRect.yMin - posY - 2 margins. Example: button
        // top 500, posY 300, margin 5 gives 190 pixels. The extra 20 in width leaves room for the
        // scrollbar beside the scrollWidth content.
        this.scrollviewposition = GUI.BeginScrollView(new Rect(0f, (float)(posY + 3), (float)(scrollWidth + 20), (float)pageheight - (float)posY - ((float)pageheight - autoAssignRect.yMin) - (float)(2 * this.campingSystemGUI.margintop5)), this.scrollviewposition, new Rect(0f, 0f, (float)scrollWidth, (float)contentHeight));
        // Inside the scroll view, coordinates are relative to the view, so the page position is
        // saved for the overflow test and posY restarts at 0.
        int scrollTop = posY;
        posY = 0;
        posY += 2 * this.campingSystemGUI.margintop5;
        string selectedContextualTask = string.Empty;
        posX = this.campingSystemGUI.marginleft5;
        // With no contextual tasks and a selected follower, a single 75% alpha message is shown
        // instead of the list.
        if (this._playerInfo.ListContextualTask.Count == 0 && this.campingSystemGUI.lastSelectedFollower != null)
        {
            Color emptyPreviousColor = GUI.color;
            GUI.color = new Color(1f, 1f, 1f, 0.75f);
            string emptyText = this._languageHandler.ShowTranslation("There is nothing of interest nearby", LanguagesSupported.en, false);
            GUI.Label(new Rect((float)this.campingSystemGUI.tasksTextYOffset, (float)posY, this.campingSystemGUI.nameStyle.CalcSize(new GUIContent(emptyText)).x, this.campingSystemGUI.nameStyle.CalcSize(new GUIContent(emptyText)).y), new GUIContent(emptyText), this.campingSystemGUI.nameStyle);
            GUI.color = emptyPreviousColor;
        }
        else
        {
            foreach (string contextualTask in this._playerInfo.ListContextualTask.Keys)
            {
                string contextualDescription = string.Empty;
                string deceasedName = string.Empty;
                bool isMemorial = false;
                // Memorial keys end with the deceased's name. The last space-separated word is
                // taken as that name, so it can be kept out of translation and appended to the
                // translated phrase.
                if (contextualTask.Contains("Arrange memorial service for"))
                {
                    string[] memorialWords = contextualTask.Split(new char[]
                    {
                        ' '
                    });
                    isMemorial = true;
                    contextualDescription = this._languageHandler.ShowTranslation("descrArrangememorialservicefor", LanguagesSupported.en, false);
                    deceasedName = memorialWords[memorialWords.Length - 1];
                }
                Color contextualPreviousColor = GUI.color;
                this.fontstyle = this.campingSystemGUI.nameStyle;
                if (this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned.ToString() == contextualTask)
                {
                    GUI.color = this.guiStyleLib.TextColorYellow;
                    this.fontstyle = this.campingSystemGUI.headlineStyle;
                }
                string contextualLabel = contextualTask;
                if (isMemorial)
                {
                    // Removes every occurrence of the name, translates the remaining text with its
                    // trailing space, then appends the name again.
                    contextualLabel = contextualLabel.Replace(deceasedName, string.Empty);
                    contextualLabel = this._languageHandler.ShowTranslation(contextualLabel, LanguagesSupported.en, false) + deceasedName;
                }
                if (contextualTask.Contains("Repair the cannon"))
                {
                    contextualLabel = contextualLabel.Replace("Repair the cannon", LanguageHandler.Instance.ShowTranslation("Repair the cannon", LanguagesSupported.en, false));
                    contextualDescription = this._languageHandler.ShowTranslation("descrRepairCannon", LanguagesSupported.en, false);
                }
                if (contextualTask.Contains("Repair broken equipment"))
                {
                    contextualLabel = contextualLabel.Replace("Repair broken equipment", LanguageHandler.Instance.ShowTranslation("Repair broken equipment", LanguagesSupported.en, false));
                    contextualDescription = this._languageHandler.ShowTranslation("descrRepairbrokenequipment", LanguagesSupported.en, false);
                }
                // The phrase is translated first. Then the label's last space-separated word,
                // taken as the region, is translated separately and replaced in place.
                if (contextualTask.Contains("Consolidate your maps of the"))
                {
                    contextualLabel = contextualLabel.Replace("Consolidate your maps of the", LanguageHandler.Instance.ShowTranslation("Consolidate your maps of the", LanguagesSupported.en, false));
                    string[] mapWords = contextualLabel.Split(new char[]
                    {
                        ' '
                    });
                    string regionName = mapWords[mapWords.Length - 1];
                    contextualDescription = this._languageHandler.ShowTranslation("descrConsolidateyourmapsofthe", LanguagesSupported.en, false);
                    contextualLabel = contextualLabel.Replace(regionName, LanguageHandler.Instance.ShowTranslation(regionName, LanguagesSupported.en, false));
                }
                if (contextualTask.Contains("Go fishing"))
                {
                    contextualLabel = contextualLabel.Replace("Go fishing", LanguageHandler.Instance.ShowTranslation("Go fishing", LanguagesSupported.en, false));
                    contextualDescription = this._languageHandler.ShowTranslation("descrGo_fishing", LanguagesSupported.en, false);
                }
                if (contextualTask.Contains("Explore nearby caverns"))
                {
                    contextualLabel = contextualLabel.Replace("Explore nearby caverns", LanguageHandler.Instance.ShowTranslation("Explore nearby caverns", LanguagesSupported.en, false));
                    contextualDescription = this._languageHandler.ShowTranslation("descrExplore_nearby_caverns", LanguagesSupported.en, false);
                }
                if (contextualTask.Contains("Harvest medical herbs"))
                {
                    contextualLabel = contextualLabel.Replace("Harvest medical herbs", LanguageHandler.Instance.ShowTranslation("Harvest medical herbs", LanguagesSupported.en, false));
                    contextualDescription = this._languageHandler.ShowTranslation("descrHarvest_medical_herbs", LanguagesSupported.en, false);
                }
                if (contextualTask.Contains("Raid burial grounds"))
                {
                    contextualLabel = contextualLabel.Replace("Raid burial grounds", LanguageHandler.Instance.ShowTranslation("Raid burial grounds", LanguagesSupported.en, false));
                    contextualDescription = this._languageHandler.ShowTranslation("descrRaid_burial_grounds", LanguagesSupported.en, false);
                }
                // contextualRect is used for hover and drawing. The click rectangle starts one
                // topmargin5 higher and is three margins taller, at the same width.
                Rect contextualRect = new Rect((float)this.campingSystemGUI.tasksTextYOffset, (float)posY, this.fontstyle.CalcSize(new GUIContent(contextualLabel)).x, this.fontstyle.CalcSize(new GUIContent(contextualLabel)).y);
                Rect contextualClickRect = new Rect((float)this.campingSystemGUI.tasksTextYOffset, (float)(posY - this.campingSystemGUI.topmargin5), this.fontstyle.CalcSize(new GUIContent(contextualLabel)).x, this.fontstyle.CalcSize(new GUIContent(contextualLabel)).y + (float)(3 * this.campingSystemGUI.margintop5));
                bool isContextualHovered = false;
                // A true value means the task is free. Only free tasks highlight and can be
                // clicked. Taken tasks are dimmed, except the one assigned to the selected
                // follower, which keeps normal or yellow styling.
                if (contextualRect.Contains(Event.current.mousePosition) && this._playerInfo.ListContextualTask[contextualTask])
                {
                    GUI.color = this.guiStyleLib.TextColorYellow;
                    GUI.Label(contextualRect, contextualLabel, this.fontstyle);
                    isContextualHovered = true;
                }
                else if (!this._playerInfo.ListContextualTask[contextualTask] && this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned != contextualTask)
                {
                    GUI.color = new Color(1f, 1f, 1f, 0.3f);
                    GUI.Label(contextualRect, contextualLabel, this.fontstyle);
                }
                else
                {
                    GUI.Label(contextualRect, contextualLabel, this.fontstyle);
                }
                GUI.color = contextualPreviousColor;
                if (this.campingSystemGUI.lastSelectedFollower != null)
                {
                    // The click is only recorded here. The dictionary update waits until after the
                    // loop, so the collection is not changed while its Keys are being enumerated.
                    if (Event.current.type == EventType.MouseUp && contextualClickRect.Contains(Event.current.mousePosition) && isContextualHovered)
                    {
                        this.campingSystemGUI.UnselectPreviousTreatmentTask();
                        this.campingSystemGUI.UnselectPreviousCraftTask();
                        this.campingSystemGUI.UnassignInventionDevelopment();
                        // Contextual work replaces the fixed task. UpdateProbabilities runs before
                        // the contextual slot itself is reassigned further down.
                        selectedContextualTask = contextualTask;
                        this.campingSystemGUI.lastSelectedFollower.CurrentAction = Actions.Contextual;
                        this.campingSystemGUI.lastSelectedFollower.taskAssigned = Task.None;
                        this.campingSystemGUI.UpdateProbabilities();
                    }
                    if (this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned != ContextualTasks.None.ToString() && this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned == contextualTask)
                    {
                        // The choice icon goes at the left margin, before the label, for the
                        // follower's own assigned contextual task.
                        GUI.DrawTexture(new Rect((float)posX, (float)posY + (float)this.campingSystemGUI.nameStyle.CalcSize(new GUIContent(contextualTask.ToString())).y / 2f - (float)(this.campingSystemGUI.ChoiceGenericIcon.width / 2), (float)this.campingSystemGUI.ChoiceGenericIcon.width, (float)this.campingSystemGUI.ChoiceGenericIcon.height), this.campingSystemGUI.ChoiceGenericIcon);
                    }
                }
                int parsedHeight = 0;
                // ParseText returns the description wrapped to the list width and its height. The
                // height is used to advance to the next entry.
                string parsedDescription = GUIStyleLibrary.ParseText(contextualDescription, GUIStyleLibrary.Instance.headline13Style, this.campingSystemGUI.tasksTextYOffset, pagewidth - this.campingSystemGUI.tasksTextYOffset - this.campingSystemGUI.rightPageLeftOffset, out parsedHeight);
                // The description starts one margin below the label. The next entry starts two
                // margins below the description, which is the same spacing the pre-measure loop
                // assumed.
                posY = (int)contextualRect.yMax + this.campingSystemGUI.margintop5;
                GUI.color = Color.gray;
                GUI.Label(new Rect(contextualRect.x, (float)posY, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(parsedDescription)).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(parsedDescription)).y), parsedDescription, GUIStyleLibrary.Instance.headline13Style);
                GUI.color = contextualPreviousColor;
                posY += 2 * this.campingSystemGUI.margintop5 + parsedHeight;
            }
        }
        bool needsTrimLine = false;
        // Compares the measured content height with the space between the list top and the button,
        // less one margin. The trim line is drawn only when the list overflows.
        if (contentHeight > pageheight - scrollTop - ((float)pageheight - autoAssignRect.yMin) - (float)this.campingSystemGUI.margintop5)
        {
            needsTrimLine = true;
        }
        // The scroll view must be closed before drawing at page coordinates, so the overflow line
        // and the button are drawn after EndScrollView.
        GUI.EndScrollView();
        if (needsTrimLine)
        {
            this.campingSystemGUI.DrawTrimLine(pagewidth, (int)autoAssignRect.yMin - this.campingSystemGUI.margintop5 - 3, DialogGUI.TrimBarDirection.Down, 5);
        }
        // Auto Assign clears craft, invention, post and treatment work for every follower. Each
        // uninjured follower then gets the fixed task with its highest skill among guarding,
        // patrolling and hunting. Injured followers keep their CurrentAction and task but still
        // have the other work cleared. Contextual assignments are not touched.
        if (GUI.Button(autoAssignRect, this._languageHandler.ShowTranslation("Auto Assign", LanguagesSupported.en, false), this.campingSystemGUI.buttonGUIstyle))
        {
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
            }
            foreach (Follower follower in this.campingSystemGUI.listofFollowers)
            {
                this.campingSystemGUI.UnassignInventionDevelopment(follower);
                this.campingSystemGUI.UnselectPreviousCraftTask(follower);
                this.campingSystemGUI.UnselectPreviousPostTask(follower);
                this.campingSystemGUI.UnselectPreviousTreatmentTask(follower);
                Debug.Log("follower.injuryLevel == 0: " + follower.injuryLevel + " follower.CurrentAction: " + follower.CurrentAction);
                if (follower.injuryLevel == 0)
                {
                    Debug.Log("follower.CurrentAction == Actions.None && follower.injuryLevel == 0");
                    follower.CurrentAction = Actions.Tasks;
                    // Guarding needs a strict lead over both other skills, and ties fall to the
                    // later choice. Example: guard 3, patrol 3, hunt 1 gives Patrolling. Guard 3,
                    // patrol 1, hunt 3 gives Hunting. All equal gives Hunting.
                    if (follower.SkillGuarding > follower.SkillPatrolling)
                    {
                        if (follower.SkillGuarding > follower.SkillHunting)
                        {
                            follower.taskAssigned = Task.Guarding;
                        }
                        else
                        {
                            follower.taskAssigned = Task.Hunting;
                        }
                    }
                    else if (follower.SkillPatrolling > follower.SkillHunting)
                    {
                        follower.taskAssigned = Task.Patrolling;
                    }
                    else
                    {
                        follower.taskAssigned = Task.Hunting;
                    }
                }
            }
            // Old values are kept so that only probabilities that changed restart their
            // animations. The new values are computed here from area difficulty and team stats.
            int probabilityGuard = this.campingSystemGUI.ProbabilityGuard;
            int probabilityPatrol = this.campingSystemGUI.ProbabilityPatrol;
            int probabilityHunt = this.campingSystemGUI.ProbabilityHunt;
            this.campingSystemGUI.ProbabilityGuard = this.GetSkillCheckProbability(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard, this.campingSystemGUI.GetGuardStats());
            this.campingSystemGUI.ProbabilityPatrol = this.GetSkillCheckProbability(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol, this.campingSystemGUI.GetPatrolStats());
            this.campingSystemGUI.ProbabilityHunt = this.GetSkillCheckProbability(this.gameplay.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt, this.campingSystemGUI.GetHuntingStats());
            // Setting a frame counter to 0 restarts that probability's animation.
            if (this.campingSystemGUI.ProbabilityGuard != probabilityGuard)
            {
                this.campingSystemGUI.AnimGuardFrame = 0;
            }
            if (this.campingSystemGUI.ProbabilityPatrol != probabilityPatrol)
            {
                this.campingSystemGUI.AnimPatrolFrame = 0;
            }
            if (this.campingSystemGUI.ProbabilityHunt != probabilityHunt)
            {
                this.campingSystemGUI.AnimHuntFrame = 0;
            }
        }
        // Applies the contextual click recorded during the list loop. The previous task is freed
        // before the new one is marked taken. Re-picking the same task sets it true and then
        // false, so it stays taken.
        if (selectedContextualTask != string.Empty)
        {
            if (this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned != ContextualTasks.None.ToString() && this._playerInfo.ListContextualTask.ContainsKey(this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned))
            {
                this._playerInfo.ListContextualTask[this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned] = true;
            }
            // The key comes from the keys just enumerated, so the indexer updates an existing
            // entry.
            this._playerInfo.ListContextualTask[selectedContextualTask] = false;
            this.campingSystemGUI.lastSelectedFollower.contextualTaskAssigned = selectedContextualTask;
        }
        // Empty unless a fixed task label was hovered during this pass.
        return this.tooltiptext;
    }

    /// <summary>
    /// Maps area difficulty and team skill to a percentage from 0 to 95. The difficulty number is
    /// the skill that reaches the cap: the value is log base 1.03 of ((1.03^95 - 1) /
    /// difficultyNumber * skill + 1). Skill 0 gives log(1) = 0, skill equal to difficultyNumber
    /// gives exactly 95, and higher skill is capped at 95.
    /// </summary>
    public int GetSkillCheckProbability(WorldAreaDifficulties difficulty, int skill)
    {
        int difficultyNumber;
        switch (difficulty)
        {
            case WorldAreaDifficulties.Low:
                // Low needs skill 40 to reach the cap and High needs 60. Medium and any other
                // value fall through to 50.
                difficultyNumber = 40;
                break;
            case WorldAreaDifficulties.High:
                difficultyNumber = 60;
                break;
            default:
                difficultyNumber = 50;
                break;
        }
        Debug.Log("SKILL CHECK PROBABILITY - Area difficulty: " + difficulty + "; Difficulty number: " + difficultyNumber + "; Skill level: " + skill);
        float growthBase = 1.03f;
        // The curve rises quickly at low skill and flattens toward the cap. Example at difficulty
        // 50, skill 25: 1.03^95 is about 16.6, so (15.6 / 50) * 25 + 1 is about 8.8, and log base
        // 1.03 of 8.8 is about 73.5, which rounds to 74.
        float probability = Mathf.Log((Mathf.Pow(growthBase, 95f) - 1f) / (float)difficultyNumber * (float)skill + 1f, growthBase);
        // Clamps skill above the difficulty number, which would otherwise give values over 95.
        if (probability > 95f)
        {
            return 95;
        }
        return Mathf.RoundToInt(probability);
    }
}
