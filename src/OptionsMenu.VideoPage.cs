/*
 * Draws the video settings page in one immediate-mode pass, in three stages. Fixed rows sit at the
 * top: the fullscreen toggle and the resolution and quality dropdowns. A scroll view follows,
 * holding sliders, toggles and two more dropdowns. Last come a bottom trim line, the reset button
 * and the tooltips for the fixed rows. All choices live in fields of the partial class, which
 * carry them between frames. These are the raw slider values ending in SV, the toggle flags and
 * the selected indices. On each pass the method turns them into fields such as waterQuality,
 * antialising, resolution and quality. The resolution dropdown is set up early so that every later
 * row can check whether its list is open and hide or freeze itself. The dropdowns themselves are
 * drawn late so their open lists paint over the rows.
 */
using UnityEngine;
using System;

public partial class OptionsMenu : DialogGUI 
{
    /*
    *    draws the GUI that handles Video
    * 
    */
    private void VideoGUI(int pagewidth, int pageheight, GUIStyle labelStyle, GUIStyle headlineStyle, GUIStyle titleStyle, GUIContent title)
    {


        // This logs a warning to the Unity console on every call, which means on every GUI event
        // for which this page is drawn, including layout and repaint events.
        Debug.LogWarning("VideoGUI");
		// Every label on the page starts at leftOffset + marginleft5, so the text is indented by
		// two left margins from the page edge, both in the fixed area and inside the scroll view.
		int leftOffset = marginleft5;
        // Only half of this value is used. It is subtracted from a row's vertical centre to get a
        // slider's top. The open-list test uses the same expression, so it compares against the
        // slider's real top edge.
        int trackScrollbarHeight = 22;

        // rowOffset is the gap added after each row, on top of the row's text height. For example,
        // with margintop5 at 5 the gap is 25 pixels.
        int rowOffset = 5 * margintop5;
		// rowOffset2 is one margin larger than rowOffset. It is used only once, for the step from
		// the Quality row down to the trim line above the Advanced headline.
		int rowOffset2 = 6 * margintop5;
        // offset serves only as the first term of the initial pixely value. Later steps use
        // margintop5 directly.
        int offset = margintop5;


        // pixely is the running vertical cursor. Each row reads it for its top edge, then advances
        // it by the row height plus a gap. It is reset when the scroll view begins, so the rows
        // inside are placed from the top of the pane.
        float pixely;

        // The first row starts below the title, half of the trim graphic, and two margins.
        pixely = offset + (int)titleStyle.CalcSize(title).y + trimTopMiddle.height/2 + margintop5 + margintop5;

        // Every translation call on this page passes LanguagesSupported.en as a second argument,
        // while the sound page passes only the key.
        GUIContent headlineContent = new GUIContent(_languageHandler.ShowTranslation("General", LanguagesSupported.en));
		// The headline rectangle is sized exactly to the measured text, so its width follows the
		// length of the translated word in the serif style.
		Rect headlineRect = new Rect (leftOffset+ marginleft5, pixely, GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(headlineContent).x, GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(headlineContent).y);
		GUI.Label (headlineRect, headlineContent, GUIStyleLibrary.Instance.headline24SerifStyle);
		
		
		
        // The cursor moves past the General headline and one margin, and the first trim line is
        // drawn at that position.
        pixely = pixely + GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(headlineContent).y + margintop5;
        DrawTrimLine(pagewidth, (int)pixely, TrimBarDirection.Down);
        // The cursor skips the full height of trimTopLeft and another margin, so the Fullscreen
        // row starts clear of the line just drawn.
        pixely = pixely + trimTopLeft.height + margintop5;


        //Buttons for Fullscreen Mode
        string strVideoFullscreenModeOn = _languageHandler.ShowTranslation("Fullscreen", LanguagesSupported.en);
        
        // The Fullscreen label rectangle is recorded here. The tooltip test for it runs at the end
        // of the method, once the scroll view has closed.
        Rect rectfullscreen = new Rect(leftOffset+ marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strVideoFullscreenModeOn)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strVideoFullscreenModeOn)).y);
        GUI.Label(rectfullscreen, strVideoFullscreenModeOn, GUIStyleLibrary.Instance.headline18Style);


        // The fullscreen toggle stays clickable even while a dropdown is open. It sits above every
        // list on the page.
        if (fullscreen)
        {
            // The toggle is right-aligned at pagewidth - rightPageLeftOffset and vertically
            // centred on the label. Its top is pixely + label height / 2 - texture height / 2. For
            // example, a 22-pixel label and a 30-pixel texture give pixely - 4. Both branches size
            // the button from the toggleOnStyle texture.
            if (GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strVideoFullscreenModeOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
            {
                // The click sound plays through the audio component of the object tagged HUD. If
                // that component is absent, the flag still flips, just without sound.
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                // Flipping the flag here changes only the field. The other style is chosen in the
                // next pass, when this if/else reads the new value.
                fullscreen = !fullscreen;
            }

        }
        else
        {
            // The off branch uses the same rectangle as the on branch and differs only in style,
            // so the toggle does not move when its state changes.
            if (GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strVideoFullscreenModeOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				fullscreen = !fullscreen;
            }
        }

        // The Resolution row is placed below the Fullscreen row by the label's height in
        // headlineStyle plus rowOffset.
        pixely = pixely + headlineStyle.CalcSize(new GUIContent(strVideoFullscreenModeOn)).y + rowOffset;


        GUIContent screenresContent = new GUIContent(_languageHandler.ShowTranslation("Resolution", LanguagesSupported.en));
        // screenResRect.yMin is the top of the resolution row. Both dropdown calls and the
        // short-list case of adjustableradioy are measured from it.
        Rect screenResRect = new Rect(leftOffset + marginleft5, pixely, headlineStyle.CalcSize(screenresContent).x, headlineStyle.CalcSize(screenresContent).y);
        GUI.Label(screenResRect, screenresContent, headlineStyle);

       

        
        
        // This first call gives the resolution dropdown its state early in the pass. Every row
        // below checks IsClickedComboButton on it to decide whether to draw a live control, a
        // static picture, or nothing.
        comboBoxControlResolution.SetComboBox(new Rect(pagewidth - dropdownOffset + 9 * marginleft5 - rightPageLeftOffset, screenResRect.yMin + (headlineStyle.CalcSize(screenresContent).y/2) - (2*margintop5), 100, 20), comboBoxListResolution[0], comboBoxListResolution, selectedResolutionIndex);
        // The returned index is written back at once, so the second call near the end of the
        // method passes the same selection to SetComboBox.
        selectedResolutionIndex = comboBoxControlResolution.ShowNoTranslationScrollList(false, false);

        
        // adjustableradioy is the bottom edge of the open resolution list. While that list is
        // open, a row's control is drawn only if the row starts below this value, so nothing shows
        // through the list. A short list ends at its item count times the item height. A longer
        // list is capped at scrollDPheight plus the button height.
        int adjustableradioy = 0;
        // A list whose full height fits under scrollDPheight is not scrolled, so its real height
        // is used. Otherwise the capped scroll height is used.
        if(comboBoxListResolution.Count*GUIStyleLibrary.Instance.dropdownListBottomStyle.normal.background.height < comboBoxControlResolution.scrollDPheight)
        {
            // For a short list, the bottom is the row top plus the item count times the item
            // texture height. For example, with a row top of 200 and 4 items of 20 pixels, the
            // bottom is 280.
            adjustableradioy = (int)screenResRect.yMin + (comboBoxListResolution.Count * GUIStyleLibrary.Instance.dropdownListBottomStyle.normal.background.height);
        }
        else
        {
            // At this point pixely still equals the resolution row top. For example, with a row
            // top of 200, a scrollDPheight of 150 and a 20-pixel button, the bottom is 370.
            adjustableradioy = (int)pixely + comboBoxControlResolution.scrollDPheight + GUIStyleLibrary.Instance.dropdownButtonStyleTop.normal.background.height;

        }

        //Buttons for Screen Quality
        pixely = pixely + headlineStyle.CalcSize(screenresContent).y + rowOffset;

        GUIContent qualityContent = new GUIContent(_languageHandler.ShowTranslation("Quality", LanguagesSupported.en));
        // quilityRect is kept until the end of the method, where it positions the quality dropdown
        // and its tooltip area.
        Rect quilityRect = new Rect(leftOffset + marginleft5, pixely, headlineStyle.CalcSize(qualityContent).x, headlineStyle.CalcSize(qualityContent).y);
        GUI.Label(quilityRect, qualityContent, headlineStyle);


		// The trim line under Quality is placed with a fixed pull-back of 8 and two margins, so it
		// sits above the Advanced headline.
		pixely = pixely + headlineStyle.CalcSize(screenresContent).y + rowOffset2 - 8 - 2*margintop5;
        // This trim line separates the Quality row from the Advanced headline below it.
        DrawTrimLine(pagewidth, (int)pixely, TrimBarDirection.Down);
		
        // One margin is added, so the Advanced headline does not touch the line above.
        pixely += margintop5;

		GUIContent advancedContent = new GUIContent(_languageHandler.ShowTranslation("Advanced", LanguagesSupported.en));
		Rect advancedRect = new Rect (leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(advancedContent).x, GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(advancedContent).y);
		GUI.Label (advancedRect, advancedContent, GUIStyleLibrary.Instance.headline24SerifStyle);
		
		// The cursor moves past the Advanced headline by the serif style's measured height plus a
		// margin. The trim line drawn next marks the top edge of the scroll pane.
		pixely = pixely + GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(screenresContent).y + margintop5;
        DrawTrimLine(pagewidth, (int)pixely, TrimBarDirection.Down);
		
        // scrollPaneTop is the reference point from which the content height is measured at the
        // end of the method.
        float scrollPaneTop = pixely + trimTopMiddle.height/2 + marginleft5;
        // The content width leaves room for the right page offset, the scrollbar and both margins.
        int contentwidth = pagewidth - rightPageLeftOffset - scrollBarOffsetRight - 2*marginleft5;

        // The visible pane starts at the middle of the trim line and runs down to the bottom info
        // bar. For example, with a pageheight of 600, a top of 250 and a bottomInfoBar of 50, the
        // pane is 300 pixels tall. Its width is contentwidth plus 20.
        Rect scrollPosition = new Rect(marginleft5, pixely + trimTopMiddle.height/2, contentwidth + 20, pageheight - (pixely + trimTopMiddle.height/2)-bottomInfoBar);
        // scrollheight is measured at the end of this method, so the content size used here comes
        // from the previous frame. A row that appears or disappears, such as the terrain rows,
        // takes effect in the size one frame later.
        Rect scrollSize = new Rect(0f, pixely, contentwidth, scrollheight);

        // While the quality or resolution list is open, the scroll view is pinned to the top so
        // the hidden and static rows line up with the open list.
        if(comboBoxControlQuality.IsClickedComboButton || comboBoxControlResolution.IsClickedComboButton)
            scrollviewposition = Vector2.zero;

        // Everything up to EndScrollView is placed in scroll-view coordinates. pixely restarts
        // from the top of the visible pane.
        scrollviewposition = GUI.BeginScrollView(scrollPosition, scrollviewposition, scrollSize);
        pixely = scrollPosition.yMin + margintop5;

		
		//Buttons for Texture Quality
		
		string strTextureQuality = _languageHandler.ShowTranslation("Texture Quality", LanguagesSupported.en);

        
        // The texture row's rectangle is also used later to place the texture dropdown and to
        // decide whether that dropdown is hidden by the open resolution list.
        Rect rectTextureDetail = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strTextureQuality)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strTextureQuality)).y);
        GUI.Label(rectTextureDetail, strTextureQuality, GUIStyleLibrary.Instance.headline18Style);
        // The tooltip area runs the full width of the row, not just the label, so hovering over
        // the control also shows the hint. tooltiptext keeps the last matching write in the pass.
        Rect rectTextureDetailToolTip = new Rect(rectTextureDetail.xMin, rectTextureDetail.yMin, pagewidth - rightPageLeftOffset, rectTextureDetail.height);
		
        // Mouse positions here are compared in scroll view coordinates, the same space as the row
        // rectangles, so the test follows the row as the pane scrolls.
        if (rectTextureDetailToolTip.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoTextures", LanguagesSupported.en);
        }
        
        // The row advance is measured on a fixed "TT" string, so every row has the same height
        // whatever the translated label's length.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;


		//Buttons for Anti aliasing
        
        string strAA = "Antialising";
        
        // rectAntialising is kept for later, when the anti-aliasing dropdown is placed on this row
        // after all the rows have been drawn.
        Rect rectAntialising = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strAA)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strAA)).y);
        GUI.Label(rectAntialising, strAA, GUIStyleLibrary.Instance.headline18Style);
        Rect rectAntialisingTooltip = new Rect(rectAntialising.xMin, rectAntialising.yMin, pagewidth - rightPageLeftOffset, rectAntialising.height);

        // The anti-aliasing tooltip key is still translated, even though the row label itself is
        // not.
        if (rectAntialisingTooltip.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoAntialiasing", LanguagesSupported.en);
        }
        
        // Each scrolled row advances by the fixed TT height plus rowOffset, so rows stay evenly
        // spaced whatever the text.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;





       
        
        // The shadow toggle is the only toggle in the scroll view that is also frozen while the
        // texture or anti-aliasing list is open. Those lists lie just above it.
        string strShadowDetail = _languageHandler.ShowTranslation("Toggle Shadows", LanguagesSupported.en);
        
        
        // The toggle's vertical centre for this row comes from this label's own height. Later
        // toggles use the Ambient Occlusion text instead.
        Rect rectShadowDetail = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadowDetail)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadowDetail)).y);
        GUI.Label(rectShadowDetail, strShadowDetail, GUIStyleLibrary.Instance.headline18Style);

        Rect rectShadowToolTipRect = new Rect(rectShadowDetail.xMin, rectShadowDetail.yMin, pagewidth - rightPageLeftOffset, rectShadowDetail.height);
		
        if (rectShadowToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoToggleShadows", LanguagesSupported.en);
        }
        
        
        

        // While any of these dropdowns is open, the toggle is drawn only as a texture showing its
        // current state. This way a click on the open list cannot also flip the toggle underneath.
        if (comboBoxControlResolution.IsClickedComboButton || comboBoxControlTextureQuality.IsClickedComboButton || comboBoxControlAA.IsClickedComboButton)
        {
            // The toggle's right edge is at pagewidth - 10*marginleft5, the same edge the sliders
            // end at, so toggles and sliders line up in one column.
            GUI.DrawTexture(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadowDetail)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), shadowsToggled ? GUIStyleLibrary.Instance.toggleOnStyle.normal.background : GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
        }
        else if (shadowsToggled)
        {
            // The on and off branches use the same rectangle and differ only in style. A click
            // flips the flag, and the next frame draws the other style.
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadowDetail)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
            {
                // The click sound goes through the HUD object's audio component, as with the
                // fullscreen toggle.
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                // The new value is drawn with the other style in the next pass, because the style
                // is chosen by the branch, not by the button.
                shadowsToggled = !shadowsToggled;
            }
        }
        else
        {
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadowDetail)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                shadowsToggled = !shadowsToggled;
            }
        }

        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;

      
        
		
		// Shadow Quality is a three-step slider. The step it settles on decides both the caption
		// under it and the value of shadowquality.
		string strShadows = _languageHandler.ShowTranslation("Shadow Quality", LanguagesSupported.en);
		
		
		Rect rectShadow = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadows)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadows)).y);
        GUI.Label(rectShadow, strShadows, GUIStyleLibrary.Instance.headline18Style);
        // Like the other rows, the tooltip area spans the full usable width from the label's left
        // edge.
        Rect rectShadowQuality = new Rect(rectShadow.xMin, rectShadow.yMin, pagewidth - rightPageLeftOffset, rectShadow.height);

        if (rectShadowQuality.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoShadows", LanguagesSupported.en);
        }
        // The range runs from 2 down to 0, so the left end of the slider is 2 (Low) and the right
        // end is 0 (High).
        float minValue = 2;
        float maxValue = 0;

        // While the resolution list is open, the slider is drawn only if it lies below the list,
        // and its return value is thrown away. The stored value cannot change under the open list.
        if (comboBoxControlResolution.IsClickedComboButton)
        {
            // The frozen slider is drawn only if its top is below the list's bottom. For example,
            // with the list ending at 370, a slider top of 400 is drawn and one at 350 is not.
            if(adjustableradioy < rectShadow.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadows)).y/2) - (trackScrollbarHeight/2))
                GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectShadow.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadows)).y/2) - (trackScrollbarHeight/2), dropdownWidth, 20), shadowQualitySV, minValue, maxValue,GUIStyleLibrary.Instance.guiskin.horizontalSlider,GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);

        }
        else
        {
            // The slider is hidden while the anti-aliasing list is open, but the rounding below
            // still runs.
            if(!comboBoxControlAA.IsClickedComboButton)
                shadowQualitySV = GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectShadow.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strShadows)).y/2) - (trackScrollbarHeight/2), dropdownWidth, 20), shadowQualitySV, minValue, maxValue, GUIStyleLibrary.Instance.guiskin.horizontalSlider, GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
            // This snaps the slider to the nearest whole step, with a fraction of .5 rounding up.
            // For example, 1.6 becomes 2 and 1.4 becomes 1. The switch below depends on this,
            // because it casts to int and would otherwise truncate.
            shadowQualitySV = (shadowQualitySV-(int)shadowQualitySV) >= 0.5f?Mathf.CeilToInt(shadowQualitySV):Mathf.FloorToInt(shadowQualitySV);
        }
        
        // The slider steps map to shadowquality values: 2 gives Low and 4, 1 gives Medium and 2, 0
        // gives High and 1. When the resolution list is open, no rounding happens, so the cast
        // truncates whatever value is stored.
        switch((int)shadowQualitySV)
        {
                
            // Step 2 shows the Low caption centred under the slider and sets shadowquality to 4. A
            // value outside 0 to 2 matches no case, so no caption is drawn and shadowquality keeps
            // its old value.
            case 2:
            // The caption is centred by taking the slider's midpoint, pagewidth - 10*marginleft5 -
            // dropdownWidth / 2, and moving it left by half the measured caption width. It sits at
            // the label's bottom edge.
            GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Low", LanguagesSupported.en))).x/2), rectShadow.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Low", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Low", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("Low", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);
            shadowquality = 4;
                
            break;
                
            // Step 1, the middle of the slider, maps to shadowquality 2 and the Medium caption.
            case 1:
                
                
            
            shadowquality = 2;
            GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medium", LanguagesSupported.en))).x/2), rectShadow.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medium", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medium", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("Medium", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);
            break;
            // Step 0, the right end of the reversed slider, maps to shadowquality 1 and the High
            // caption.
            case 0:
                
                
                
            shadowquality = 1;
            GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("High", LanguagesSupported.en))).x/2), rectShadow.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("High", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("High", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("High", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);

                break;
        }


        // After the shadow row, the cursor moves on to the Water Quality row.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;


        // The Ambient Occlusion text is fetched here, ahead of its own row, because every later
        // toggle measures its height to centre the toggle vertically.
        string strSSAOOn = _languageHandler.ShowTranslation("Ambient Occlusion", LanguagesSupported.en);
        string strWater = _languageHandler.ShowTranslation("Water Quality", LanguagesSupported.en);
        
        // The Water Quality label, its rectangle and its tooltip follow the same layout as the
        // other slider rows.
        Rect rectWater = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strWater)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strWater)).y);
        GUI.Label(rectWater, strWater, GUIStyleLibrary.Instance.headline18Style);
        Rect rectWaterToolTip = new Rect(rectWater.xMin, rectWater.yMin, pagewidth - rightPageLeftOffset, rectWater.height);

        if (rectWaterToolTip.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoWater", LanguagesSupported.en);
        }
        // Water runs the normal way, 0 (Low) to 2 (High). minValue and maxValue are reused from
        // the shadow row, so they must be reset for each slider.
        minValue = 0;
        maxValue = 2;

        // Unlike the shadow slider, the water slider is not hidden while the anti-aliasing list is
        // open. It only reacts to the resolution list.
        if (comboBoxControlResolution.IsClickedComboButton)
        {
            // The same below-the-list test is used as for the shadow slider, and the frozen
            // slider's return value is again discarded.
            if(adjustableradioy < rectWater.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strWater)).y/2) - (trackScrollbarHeight/2))
                GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectWater.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strWater)).y/2) - (trackScrollbarHeight/2), dropdownWidth, 20), waterQualitySV, minValue, maxValue,GUIStyleLibrary.Instance.guiskin.horizontalSlider,GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);

        }
        else
        {
            // The live slider writes back into waterQualitySV, and the rounding below snaps the
            // new value to a whole step.
            waterQualitySV = GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectWater.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strWater)).y/2) - (trackScrollbarHeight/2), dropdownWidth, 20), waterQualitySV, minValue, maxValue,GUIStyleLibrary.Instance.guiskin.horizontalSlider,GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
            // This uses the same nearest-step rounding as the shadow slider, so the int cast below
            // picks the intended level.
            waterQualitySV = (waterQualitySV-(int)waterQualitySV) >= 0.5f?Mathf.CeilToInt(waterQualitySV):Mathf.FloorToInt(waterQualitySV);
        }
        
        // Only values 0 to 2 have a caption. Water has no separate mapping inside the cases,
        // because waterQuality takes the step directly after the switch.
        switch((int)waterQualitySV)
        {
            // Step 0 is the left end of this normal-direction slider and shows Low.
            case 0:
            GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Low", LanguagesSupported.en))).x/2), rectWater.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Low", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Low", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("Low", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);
            
            break;
                
            // Step 1 shows Medium, centred under the slider like the other captions.
            case 1:
                
            GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medium", LanguagesSupported.en))).x/2), rectWater.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medium", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Medium", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("Medium", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);

            break;
            // Step 2 is the right end and shows High.
            case 2:

            GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("High", LanguagesSupported.en))).x/2), rectWater.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("High", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("High", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("High", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);
            break;
        }

        // waterQuality is the slider step itself: 0, 1 or 2.
        waterQuality = (int)waterQualitySV;

        // The cursor moves on either to the terrain rows or, when they are absent, straight to
        // Color Correction.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;

		
		//TERRAIN RESOLUTION SLIDER	
		if (GamePlay.instance != null && GamePlay.instance.gameObject.activeSelf)
        {
           
          
			// The terrain rows and Fancy Highlighting appear only while GamePlay.instance exists
			// and its GameObject is active. If not, pixely does not move for them, so the later
			// rows shift up and the measured scroll height shrinks.
			string terrainResDetail = _languageHandler.ShowTranslation("Terrain Resolution", LanguagesSupported.en);
			
			
			// The Terrain Resolution label starts the first of the GamePlay-only rows.
			Rect rectTerrainResDetail = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainResDetail)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainResDetail)).y);
            GUI.Label(rectTerrainResDetail, terrainResDetail, GUIStyleLibrary.Instance.headline18Style);
            Rect rectTerrainResToolTipRect = new Rect(rectTerrainResDetail.xMin, rectTerrainResDetail.yMin, pagewidth - rightPageLeftOffset, rectTerrainResDetail.height);

			if (rectTerrainResToolTipRect.Contains(Event.current.mousePosition))
			{
				tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoTerrainResolution", LanguagesSupported.en);
			}
			// This range is reversed as well: 2 (Quarter Res) is at the left and 0 (Full Res) at
			// the right.
			minValue = 2;
			maxValue = 0;
			// Like the other sliders, this one is frozen while the resolution list is open. It is
			// drawn only if it lies below the list, and its result is discarded.
			if(comboBoxControlResolution.IsClickedComboButton)
			{
				if(adjustableradioy < rectTerrainResDetail.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainResDetail)).y/2) - (trackScrollbarHeight/2))
					GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectTerrainResDetail.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainResDetail)).y/2) - (trackScrollbarHeight/2), dropdownWidth, 20), terrainResSV, minValue, maxValue,GUIStyleLibrary.Instance.guiskin.horizontalSlider,GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
				
			}
			else
			{
				// The live slider's value is snapped to a whole step in the next statement, before
				// the switch reads it.
				terrainResSV = GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectTerrainResDetail.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainResDetail)).y/2) - (trackScrollbarHeight/2), dropdownWidth, 20), terrainResSV, minValue, maxValue,GUIStyleLibrary.Instance.guiskin.horizontalSlider,GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
				terrainResSV = (terrainResSV-(int)terrainResSV) >= 0.5f?Mathf.CeilToInt(terrainResSV):Mathf.FloorToInt(terrainResSV);
			}
			
			
			
			// Only steps 0 to 2 draw a caption. Any other value shows nothing under the slider but
			// is still stored in terrainResolution.
			switch((int)terrainResSV)
			{
				
				// Step 0, at the right end of the reversed slider, shows Full Res.
				case 0:									
					GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Full Res", LanguagesSupported.en))).x/2), rectTerrainResDetail.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Full Res", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Full Res", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("Full Res", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);
					break;
				// Step 1 shows Half Res.
				case 1:
					GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Half Res", LanguagesSupported.en))).x/2), rectTerrainResDetail.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Half Res", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Half Res", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("Half Res", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);
					
					break;
				// Step 2, at the left end, shows Quarter Res.
				case 2:
					GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Quarter Res", LanguagesSupported.en))).x/2), rectTerrainResDetail.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Quarter Res", LanguagesSupported.en))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Quarter Res", LanguagesSupported.en))).y), _languageHandler.ShowTranslation("Quarter Res", LanguagesSupported.en), GUIStyleLibrary.Instance.headline13Style);
					
					break;
			}
			// terrainResolution takes the step directly: 0 is full, 1 is half, 2 is quarter.
			terrainResolution = (int)terrainResSV;
			
			
			// The cursor moves on to the Terrain Quality row.
			pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;
			
			
			// Terrain Quality edits a pixel error value and shows its inverse as a number under
			// the slider.
			string terrainQualityDetail = _languageHandler.ShowTranslation("Terrain Quality", LanguagesSupported.en);
			
			
			Rect rectTerrainQualityDetail = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainQualityDetail)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainQualityDetail)).y);
            GUI.Label(rectTerrainQualityDetail, terrainQualityDetail, GUIStyleLibrary.Instance.headline18Style);
            Rect rectTerrainQualityToolTipRect = new Rect(rectTerrainQualityDetail.xMin, rectTerrainQualityDetail.yMin, pagewidth - rightPageLeftOffset, rectTerrainQualityDetail.height);

			if (rectTerrainQualityToolTipRect.Contains(Event.current.mousePosition))
			{
				tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoTerrainQuality", LanguagesSupported.en);
			}
			// The pixel-error slider runs from 50 at the left to 15 at the right, so moving right
			// lowers the error.
			minValue = 50;
			maxValue = 15;
			// Values below 5 are raised to 5 before being drawn. The slider itself only produces
			// values between 15 and 50.
			if(terrainPixelErrSV<5) terrainPixelErrSV=5;
			
			// While the resolution list is open, the slider, the number and the copy to
			// pixelErrorterrain all depend on the row lying below the list.
			if(comboBoxControlResolution.IsClickedComboButton)
			{
				if(adjustableradioy < rectTerrainQualityDetail.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainQualityDetail)).y/2) - (trackScrollbarHeight/2))
				{
					// The return value is discarded here too, so terrainPixelErrSV cannot change
					// while the resolution list is open.
					GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectTerrainQualityDetail.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainQualityDetail)).y/2) - trackScrollbarHeight/2, dropdownWidth, 20), terrainPixelErrSV, minValue, maxValue,GUIStyleLibrary.Instance.guiskin.horizontalSlider,GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
					// The label shows 50 minus the pixel error. For example, 50 gives 0, 30 gives
					// 20 and 15 gives 35, so the number grows as quality rises.
					int number = terrainPixelErrSV-15;
					number = Math.Abs(number-50);
					// The caption is centred under the slider like the text captions. The "0"
					// format prints the integer with no decimal places.
					GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent((number-15).ToString("0"))).x/2), rectTerrainQualityDetail.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent((number-15).ToString("0"))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent((number-15).ToString("0"))).y), (number-15).ToString("0"), GUIStyleLibrary.Instance.headline13Style);
					// pixelErrorterrain is copied here only when the slider is drawn below the
					// open resolution list. If the row is covered, the value from the previous
					// frame stays.
					pixelErrorterrain = terrainPixelErrSV;
				}
				
			}
			else
			{
				// The slider result is truncated to int, so the pixel error moves in whole steps.
				terrainPixelErrSV = (int)GUI.HorizontalSlider(new Rect(pagewidth - 10*marginleft5 - dropdownWidth, rectTerrainQualityDetail.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(terrainQualityDetail)).y/2) - trackScrollbarHeight/2, dropdownWidth, 20), terrainPixelErrSV, minValue, maxValue,GUIStyleLibrary.Instance.guiskin.horizontalSlider,GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
				// This computes the same caption as the frozen branch. For example, a pixel error
				// of 30 gives |30 - 15 - 50| = 35, and the caption shows 35 - 15 = 20.
				int number = terrainPixelErrSV-15;
				number = Math.Abs(number-50);
				GUI.Label(new Rect(pagewidth - 10*marginleft5 - dropdownWidth+dropdownWidth/2-(GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent((number-15).ToString("0"))).x/2), rectTerrainQualityDetail.yMax, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent((number-15).ToString("0"))).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent((number-15).ToString("0"))).y), (number-15).ToString("0"), GUIStyleLibrary.Instance.headline13Style);
				// On this path the value is copied every pass, so pixelErrorterrain always matches
				// the slider when no resolution list is open.
				pixelErrorterrain = terrainPixelErrSV;
			}
			
			// The cursor moves past Terrain Quality to the Fancy Highlighting row, the last of the
			// GamePlay-only rows.
			pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;
			
			
			//FANCY HIGHLIGHTING
			
			string strObjectHighlightingOn = _languageHandler.ShowTranslation("Fancy Highlighting", LanguagesSupported.en);
			
			// Fancy Highlighting is a plain toggle row. Like every row from here on, it is frozen
			// only by the resolution list.
			Rect rectObjectHighlighting = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strObjectHighlightingOn)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strObjectHighlightingOn)).y);
            GUI.Label(rectObjectHighlighting, strObjectHighlightingOn, GUIStyleLibrary.Instance.headline18Style);
            Rect rectObjectHighlightingToolTipRect = new Rect(rectObjectHighlighting.xMin, rectObjectHighlighting.yMin, pagewidth - rightPageLeftOffset, rectObjectHighlighting.height);

			if (rectObjectHighlightingToolTipRect.Contains(Event.current.mousePosition))
			{
				tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoFancyHighlighting", LanguagesSupported.en);
			}
			
			if (comboBoxControlResolution.IsClickedComboButton)
			{
				// The toggle is centred on the height of strSSAOOn rather than this row's own
				// label. The vertical offset is therefore the same for every toggle below.
				GUI.DrawTexture(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), objectHighlighting ? GUIStyleLibrary.Instance.toggleOnStyle.normal.background :GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
			}
			else if (objectHighlighting)
			{
				// The on-state button uses toggleOnStyle. A click plays the sound and clears
				// objectHighlighting.
				if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
				{
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
					objectHighlighting = !objectHighlighting;
				}
			}
			else
			{
				// The off-state button sits in the same spot with toggleOffStyle. A click sets
				// objectHighlighting.
				if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
				{
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
					objectHighlighting = !objectHighlighting;
				}
			}
			// This advance stays inside the GamePlay block, so the space for Fancy Highlighting is
			// reserved only when the row is drawn.
			pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;
		}
        
        //COLOUR CORRECTION     
        string strColourCorrectionOn = _languageHandler.ShowTranslation("Color Correction", LanguagesSupported.en);
        
        // Color Correction is always shown, whether or not the GamePlay rows are present. Its top
        // is wherever the cursor ended up.
        Rect rectColourCorrection = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strColourCorrectionOn)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strColourCorrectionOn)).y);
        GUI.Label(rectColourCorrection, strColourCorrectionOn, GUIStyleLibrary.Instance.headline18Style);
        Rect rectColourCorrectionToolTipRect = new Rect(rectColourCorrection.xMin, rectColourCorrection.yMin, pagewidth - rightPageLeftOffset, rectColourCorrection.height);

        if (rectColourCorrectionToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoColorCorrection", LanguagesSupported.en);
        }
        
        // While the resolution list is open, the toggle is only a picture of its current state, so
        // a click on the list cannot flip it.
        if (comboBoxControlResolution.IsClickedComboButton)
        {
            GUI.DrawTexture(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), colorCorrection ? GUIStyleLibrary.Instance.toggleOnStyle.normal.background :GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
        }
        else if (colorCorrection)
        {
            // The button's rectangle is the same for both states. Only the style and the direction
            // of the flip differ.
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                colorCorrection = !colorCorrection;
            }
        }
        else
        {
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				colorCorrection = !colorCorrection;
            }
        }
        
        // The cursor moves on to the Contrast Enhance row.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;
        
        
        
        // Contrast Enhance follows the same toggle pattern as Color Correction.
        string strContrastEnhance = _languageHandler.ShowTranslation("Contrast Enhance", LanguagesSupported.en);
        
        Rect rectContrastEnhance = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strContrastEnhance)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strContrastEnhance)).y);
        GUI.Label(rectContrastEnhance, strContrastEnhance, GUIStyleLibrary.Instance.headline18Style);
        Rect rectContrastEnhanceToolTipRect = new Rect(rectContrastEnhance.xMin, rectContrastEnhance.yMin, pagewidth - rightPageLeftOffset, rectContrastEnhance.height);

        if (rectContrastEnhanceToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoContrastEnhance", LanguagesSupported.en);
        }

        // While the resolution list is open, this toggle is frozen as a texture too.
        if (comboBoxControlResolution.IsClickedComboButton)
        {
            GUI.DrawTexture(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), contrastEnhance ? GUIStyleLibrary.Instance.toggleOnStyle.normal.background :GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
        }
        else if (contrastEnhance)
        {
            // A click in the on state plays the toggle sound and clears contrastEnhance.
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                contrastEnhance = !contrastEnhance;
            }
        }
        else
        {
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				contrastEnhance = !contrastEnhance;
            }
        }
        
        // The cursor moves on to the Ambient Occlusion row, whose text was fetched earlier.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;
        
        
        // This row's label is strSSAOOn, the same text the toggles measure for centring, so here
        // the toggle is centred on its own label.
        Rect rectSSAOOn = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y);
        GUI.Label(rectSSAOOn, strSSAOOn, GUIStyleLibrary.Instance.headline18Style);
        Rect rectSSAOOnToolTipRect = new Rect(rectSSAOOn.xMin, rectSSAOOn.yMin, pagewidth - rightPageLeftOffset, rectSSAOOn.height);

        if (rectSSAOOnToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoSSAO", LanguagesSupported.en);
        }
        
        // While the resolution list is open, the SSAO toggle is drawn as a frozen picture of the
        // ssao flag.
        if (comboBoxControlResolution.IsClickedComboButton)
        {
            GUI.DrawTexture(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), ssao ? GUIStyleLibrary.Instance.toggleOnStyle.normal.background :GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
        }
        else if (ssao)
        {
            // A click in the on state clears ssao. The off branch below sets it.
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                ssao = !ssao;
            }
        }
        else
        {
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                ssao = !ssao;
            }
        }

        // The cursor moves on to the Global Fog row.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;


        //Button for Global Fog
        string strGlobalFogOn = _languageHandler.ShowTranslation("Global Fog", LanguagesSupported.en);
        
        
        // Global Fog has the same label, tooltip and toggle layout as the rows above.
        Rect rectglobalFog = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strGlobalFogOn)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strGlobalFogOn)).y);
        GUI.Label(rectglobalFog, strGlobalFogOn, GUIStyleLibrary.Instance.headline18Style);
        Rect rectglobalFogToolTipRect = new Rect(rectglobalFog.xMin, rectglobalFog.yMin, pagewidth - rightPageLeftOffset, rectglobalFog.height);
        
        if (rectglobalFogToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoGlobalFog", LanguagesSupported.en);
        }
        
        
        // While the resolution list is open, the fog toggle is frozen as a texture.
        if (comboBoxControlResolution.IsClickedComboButton)
        {
            GUI.DrawTexture(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), globalFog ? GUIStyleLibrary.Instance.toggleOnStyle.normal.background :GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
        }
        else if (globalFog)
        {
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                globalFog = !globalFog;
            }
        }
        else
        {
            if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                globalFog = !globalFog;
            }
        }

        // The cursor moves on to the last toggle row.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;

		//Button for other
		string otherOn = _languageHandler.ShowTranslation("Other", LanguagesSupported.en);
		
		
		// Other is the last row in the scroll view. The cursor advance after it sets the bottom of
		// the scrolled content.
		Rect rectOther = new Rect(leftOffset + marginleft5, pixely, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(otherOn)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(otherOn)).y);
        GUI.Label(rectOther, otherOn, GUIStyleLibrary.Instance.headline18Style);
        Rect rectOtherToolTipRect = new Rect(rectOther.xMin, rectOther.yMin, pagewidth - rightPageLeftOffset, rectOther.height);

		if (rectOtherToolTipRect.Contains(Event.current.mousePosition))
		{
			tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoOther", LanguagesSupported.en);
		}
		
		
		// While the resolution list is open, this toggle is frozen as well.
		if (comboBoxControlResolution.IsClickedComboButton)
		{
			GUI.DrawTexture(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), other ? GUIStyleLibrary.Instance.toggleOnStyle.normal.background :GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
		}
		else if (other)
		{
			if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOnStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				other = !other;
			}
		}
		else
		{
			if (GUI.Button(new Rect(pagewidth - 10*marginleft5 - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, pixely - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(strSSAOOn)).y / 2), GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), new GUIContent(""), GUIStyleLibrary.Instance.toggleOffStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
				other = !other;
			}
		}
        
        // This last advance adds a row's worth of space below Other, so that gap counts in the
        // scroll height.
        pixely = pixely + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("TT")).y + rowOffset;

        // This stores the content height for the next frame's scroll view. It is measured from
        // scrollPaneTop, so it changes when the GamePlay-only rows are shown or hidden.
        scrollheight = pixely - scrollPaneTop;

        // The texture dropdown is drawn after all the rows so its open list paints over them.
        // While the quality list is open, only a collapsed-button picture is drawn, so there is no
        // clickable list under it.
        if(!comboBoxControlQuality.IsClickedComboButton)
        {
            // The open-resolution case needs an extra position test before the texture dropdown is
            // drawn.
            if(comboBoxControlResolution.IsClickedComboButton)
            {
                // While the resolution list is open, the texture dropdown appears only if its row
                // starts below that list.
                if(adjustableradioy < rectTextureDetail.yMin)
                {
                    // The dropdown's top is centred using the Quality label's height in
                    // headlineStyle, measured from the texture row's top. It is drawn inside the
                    // scroll view, so it moves with its row.
                    comboBoxControlTextureQuality.SetComboBox(new Rect(pagewidth-dropdownOffset, rectTextureDetail.yMin + (headlineStyle.CalcSize(qualityContent).y/2) - (2*margintop5), 100, 20), comboBoxListTextureQuality[0], comboBoxListTextureQuality, selectedTextureQualityIndex);
                    // The returned index is written back to selectedTextureQualityIndex, which
                    // then becomes textureQuality.
                    selectedTextureQualityIndex = comboBoxControlTextureQuality.Show(false, false);
                }
            }
            else
            {
                comboBoxControlTextureQuality.SetComboBox(new Rect(pagewidth-dropdownOffset, rectTextureDetail.yMin + (headlineStyle.CalcSize(qualityContent).y/2) - (2*margintop5), 100, 20), comboBoxListTextureQuality[0], comboBoxListTextureQuality, selectedTextureQualityIndex);
                selectedTextureQualityIndex = comboBoxControlTextureQuality.Show(false, false);
            }
            
        }
        else
        {
            // The collapsed-button picture is placed at the same x and y as the real dropdown, so
            // the row looks unchanged while it cannot be clicked.
            GUI.DrawTexture(new Rect(pagewidth-dropdownOffset, rectTextureDetail.yMin + (headlineStyle.CalcSize(qualityContent).y/2) - (2*margintop5), GUIStyleLibrary.Instance.dropdownButtonStyleCollapse.normal.background.width, GUIStyleLibrary.Instance.dropdownButtonStyleCollapse.normal.background.height), GUIStyleLibrary.Instance.dropdownButtonStyleCollapse.normal.background);
        }

        // textureQuality is the raw dropdown index.
        textureQuality = selectedTextureQualityIndex;
        
        // The anti-aliasing dropdown is left out while the texture or quality list is open,
        // because those lists overlap it.
        if(!comboBoxControlTextureQuality.IsClickedComboButton && !comboBoxControlQuality.IsClickedComboButton)
        {
            // As with the texture dropdown, an open resolution list hides this dropdown unless its
            // row lies below that list.
            if(comboBoxControlResolution.IsClickedComboButton)
            {
                if(adjustableradioy < rectAntialising.yMin)
                {
                    // The anti-aliasing dropdown uses the same centring as the texture dropdown,
                    // measured from its own row's top.
                    comboBoxControlAA.SetComboBox(new Rect(pagewidth-dropdownOffset, rectAntialising.yMin + (headlineStyle.CalcSize(qualityContent).y/2) - (2*margintop5), 100, 20), comboBoxListAA[0], comboBoxListAA, selectedAAIndex);
                    selectedAAIndex = comboBoxControlAA.Show(false, false);
                }
            }
            else
            {
                // With no list open above it, the anti-aliasing dropdown is set up and shown on
                // every pass.
                comboBoxControlAA.SetComboBox(new Rect(pagewidth-dropdownOffset, rectAntialising.yMin + (headlineStyle.CalcSize(qualityContent).y/2) - (2*margintop5), 100, 20), comboBoxListAA[0], comboBoxListAA, selectedAAIndex);
                selectedAAIndex = comboBoxControlAA.Show(false, false);
            }
        }

        // These map the dropdown index to a sample count: 0, 2, 4 or 8. Any other index leaves
        // antialising unchanged.
        switch(selectedAAIndex)
        {
            // Index 0 stores 0 samples. The stored value does not depend on whether the dropdown
            // was drawn in this pass.
            case 0:
            antialising = 0;
            break;
            case 1:
            antialising = 2;
            break;
            case 2:
            antialising = 4;
            break;
            case 3:
            antialising = 8;
            break;
        }




        // This closes the scroll view. Drawing and mouse positions after this point are in page
        // coordinates again.
        GUI.EndScrollView();


        // The bottom trim line sits at the top of the bottom info bar, the same height where the
        // scroll pane ends.
        DrawTrimLine(pagewidth, pageheight-bottomInfoBar, TrimBarDirection.Down);



        // The resolution dropdown is drawn a second time here, after the scroll view has closed,
        // so it is not clipped by the scroll area and its open list is painted over the rows drawn
        // earlier. The earlier call at the top only fixes its state for this pass, so that
        // IsClickedComboButton and adjustableradioy are known before the rows are laid out.
        comboBoxControlResolution.SetComboBox(new Rect(pagewidth - dropdownOffset + 9 * marginleft5 - rightPageLeftOffset, screenResRect.yMin + (headlineStyle.CalcSize(screenresContent).y/2) - (2*margintop5), 100, 20), comboBoxListResolution[0], comboBoxListResolution, selectedResolutionIndex);
        selectedResolutionIndex = comboBoxControlResolution.ShowNoTranslationScrollList(false, false);
		// The quality dropdown is placed on quilityRect, in the fixed area above the scroll view.
		// Its list is drawn after the resolution dropdown, so it lies on top of it.
		if(comboBoxControlResolution.IsClickedComboButton)
		{
			// The quality dropdown is drawn last so its list sits on top. While the resolution
			// list is open, it is shown only if its row is below that list.
			if(adjustableradioy < quilityRect.yMin)
			{
				// The quality dropdown shares the resolution dropdown's x offset, so the two fixed
				// dropdowns line up in one column.
				comboBoxControlQuality.SetComboBox(new Rect(pagewidth - dropdownOffset + 9 * marginleft5 - rightPageLeftOffset, quilityRect.yMin + (headlineStyle.CalcSize(qualityContent).y / 2) - (2*margintop5), 100, 20), comboBoxListQuality[0], comboBoxListQuality, selectedQualityIndex);
				selectedQualityIndex = comboBoxControlQuality.Show(false, false);
			}
		}
		else
		{
			// With the resolution list closed, the quality dropdown is always set up and shown.
			comboBoxControlQuality.SetComboBox(new Rect(pagewidth - dropdownOffset + 9 * marginleft5 - rightPageLeftOffset, quilityRect.yMin + (headlineStyle.CalcSize(qualityContent).y / 2) - (2*margintop5), 100, 20), comboBoxListQuality[0], comboBoxListQuality, selectedQualityIndex);
			selectedQualityIndex = comboBoxControlQuality.Show(false, false);
		}
		// The resolution list leaves out the first nonAcceptableResolutions entries of
		// Screen.resolutions, so the offset is added back. For example, with an offset of 3, index
		// 0 selects Screen.resolutions[3].
		resolution = Screen.resolutions[selectedResolutionIndex+nonAcceptableResolutions];
        // quality holds the selected dropdown index, and the reset below passes it to
        // SetQualityLevel.
        quality = selectedQualityIndex;


        // The tooltips for the rows above the scroll view are checked after EndScrollView, so the
        // mouse position is in page coordinates again.
        Rect rectFullscreenToolTipRect = new Rect(rectfullscreen.xMin, rectfullscreen.yMin, pagewidth - rightPageLeftOffset, rectfullscreen.height);
        // This test uses the Fullscreen label's rectangle from the top of the method, widened to
        // the full usable width.
        if (rectFullscreenToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoFullscreen", LanguagesSupported.en);
        }


        // The Resolution row's tooltip area is checked here in page coordinates.
        Rect rectScreenResToolTipRect = new Rect(screenResRect.xMin, screenResRect.yMin, pagewidth - rightPageLeftOffset, screenResRect.height);
        if (rectScreenResToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoResolution", LanguagesSupported.en);
        }

        // This is the last tooltip check, so over the Quality row its text replaces any earlier
        // match in the pass.
        Rect rectQualityToolTipRect = new Rect(quilityRect.xMin, quilityRect.yMin, pagewidth - rightPageLeftOffset, quilityRect.height);
        if (rectQualityToolTipRect.Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsVideoQuality", LanguagesSupported.en);
        }
        
		
		// The reset fires only when the button reports a click and the left mouse button is
		// released in the same event.
		if (GUI.Button(new Rect (marginleft5, pageheight-bottomInfoBar/2 - buttonStyle.normal.background.height/2, buttonStyle.normal.background.width, buttonStyle.normal.background.height), "Reset", buttonStyle) && Input.GetMouseButtonUp(0)) 
		{
			// The reset click sound comes from soundButtonClick on this class, not from the style
			// library that the toggles use.
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			// The quality level is applied before ResetDefaultQuality runs.
			QualitySettings.SetQualityLevel(quality);
			// ResetDefaultQuality runs after the quality level has been set, and only in the event
			// where the reset button click is accepted.
			ResetDefaultQuality();
		}
    }
}
