/*
 * Builds the level-select UI for one world. The shared base keeps the created level buttons and a
 * stream of clicked level ids, and two layouts fill it: a paged grid inside a carousel, and a map
 * with fixed button positions. On each enable the base rebinds every button to the world by its
 * list index, so buttons must be added in level order. The grid keeps optional prev/next buttons
 * and a pagination bar in step with the carousel page. The map can hide locked levels and moves a
 * marker onto the button of the first uncompleted level.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Components.ui;
using com.beltelor.LORVARELLib.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Assets.Code.Models;
using Assets.Code.UI;
using Assets.modules.legacy_block_bar;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.unity_serialization;
using com.beltelor.LORVARELLib.validations;

namespace Assets.Code.Screens.ScreenElements {
  public abstract class LevelSelectPanelBase : UIBehaviour, IWorldBoundedScreenElement {
    protected readonly List<LevelButtonBase> buttons = new List<LevelButtonBase>();
    protected readonly Subject<LevelId> _levelButtonClick = new Subject<LevelId>();
    /// <summary>
    /// Stays null until init runs, so a refresh before init passes null to every button.
    /// </summary>
    private WorldModel world;

    public void init(WorldModel world) {
      this.world = world;
    }

    public Observable<LevelId> levelButtonClick { get { return _levelButtonClick; } }
    protected override void OnEnable() { refresh(); }

    /// <summary>
    /// Ids come from list position, not from the id a button was created with. The button at index
    /// 3 is always rebound to LevelId(3).
    /// </summary>
    protected void refresh() {
      for (var idx = 0; idx < buttons.Count; idx++) {
        var nb = buttons[idx];
        nb.setWorld(world, new LevelId(idx));
      }
    }
  }

  public class LevelSelectPanelGrid : LevelSelectPanelBase, IWorldBoundedScreenElement {
    [SerializeField] private int levelsPerScreen = 12;
    [SerializeField] private GameObject grid;
    [SerializeField] private LevelButton button;
    
    [AdvancedInspector.Group("Optional")] [SerializeField] private GameObject prevPage;
    [AdvancedInspector.Group("Optional")] [SerializeField] private GameObject nextPage;
    [AdvancedInspector.Group("Optional")] [SerializeField] private BlockBar pagination;

    [SerializeField] private Carousel carousel;
    [SerializeField] private int carouselOffset;
    [SerializeField] private int carouselMinDistance;

    /// <summary>
    /// Equals the number of grid pages that init added to the carousel.
    /// </summary>
    private int totalPages { get { return carousel.elementsCount; } }

    public new void init(WorldModel world) {
      base.init(world);
      // Counts the free slots on the current page; a new page starts when it reaches zero. With 12
      // levels per screen and 30 levels, pages start at levels 0, 12 and 24, and the last page
      // holds 6 buttons.
      var leftToFill = 0;

      GameObject currentGrid = null;
      carousel.editElements(list => {
        foreach (var levelId in world.iterateLevels()) {
          if (leftToFill == 0) {
            // Each page is a clone of the template grid, parented to this panel. It is activated
            // explicitly because the template itself gets deactivated below.
            currentGrid = Instantiate(grid, transform, false);
            currentGrid.gameObject.SetActive(true);
            list.Add(new CarouselGameObject(currentGrid));
            leftToFill = levelsPerScreen;
          }
          --leftToFill;

          // Clones the template button into the current page, one button per level.
          var lButton = Instantiate(button, currentGrid.transform, false);
          buttons.Add(lButton);
          // Reads lButton.levelId at click time, so the pushed id reflects the latest setWorld or
          // refresh.
          lButton.click.subscribe(gameObject, _ => _levelButtonClick.push(lButton.levelId));
          lButton.setWorld(world, levelId);
        }
      });

      // The templates are hidden only after every clone exists, so they never show as an extra
      // page or button.
      button.gameObject.SetActive(false);
      grid.gameObject.SetActive(false);
      refresh();

      if (prevPage) {
        prevPage.uiClick().subscribe(gameObject, _ => carousel.prevPage());
      }

      if (nextPage) {
        nextPage.uiClick().subscribe(gameObject, _ => carousel.nextPage());
      }

      if (pagination) {
        // Pagination numbers start at 1 and carousel pages start at 0. Clicking 1 goes to page 0,
        // and being on page 2 lights 3 blocks.
        pagination.click.subscribe(gameObject, 
          number => carousel.setPageAnimated(number - 1));
        // Set once from the page count built above; pages are not added later.
        pagination.maxActions = (uint) totalPages;

        carousel.page.subscribe(
          gameObject, index => pagination.activeActions = index + 1
        );
      }
    }

    /// <summary>
    /// Both carousel spacings become the larger of the minimum distance and half the panel width
    /// plus the offset. For width 800, offset 50 and minimum 300, that is max(300, 450) = 450.
    /// </summary>
    protected override void OnRectTransformDimensionsChange() {
      var rTrans = (RectTransform) transform;
      carousel.SpaceBetweenSelectedAndAdjacentPages = 
        carousel.SpaceBetweenOtherPages = Mathf.Max(
          carouselMinDistance, rTrans.rect.width/2 + carouselOffset
        );
    }
  }

  // Path where level buttons are laid out to match a given pattern
  public class LevelSelectPanelMap : LevelSelectPanelBase, IWorldBoundedScreenElement {
    /// <summary>
    /// Keeps values that were serialized under the field name "button".
    /// </summary>
    [SerializeField, NotNull, FormerlySerializedAs("button")] 
    private LevelButtonBase buttonPrefab;
    [SerializeField, NotNull, NonEmpty] private List<RectTransform> buttonPositions;
    [SerializeField, NotNull] private UnityOptionTransform lastUnlockedLevelMarker;
    [SerializeField] private bool hideLockedLevels;
    
    public new void init(WorldModel world) {
      base.init(world);

      // Creates one button per level under the position with the same index. If there are fewer
      // positions than levels, it logs an error and stops, so later levels get no button.
      for(var levelIdx = 0; levelIdx < world.binding.numberOfLevels; levelIdx++) {
        if(levelIdx >= buttonPositions.Count) {
          Log.d.error("Not enough button positions for level select map", this);
          break;
        }

        var buttonPos = buttonPositions[levelIdx];
        var nb = Instantiate(buttonPrefab, buttonPos, false);
        nb.transform.Reset();

        nb.setWorld(world, new LevelId(levelIdx));

        // A copy made per iteration, so each visibility callback compares against its own index
        // rather than the shared loop variable.
        var idx = levelIdx;

        // Shows completed levels plus the next one. With 2 levels complete and hiding on, buttons
        // 0, 1 and 2 are visible.
        world.levelsCompleted.subscribe(gameObject, levelsComplete => 
          nb.gameObject.SetActive(!hideLockedLevels || levelsComplete >= idx)
        );

        buttons.Add(nb);
        nb.click.subscribe(gameObject, _ => _levelButtonClick.push(nb.levelId));
      }

      var _lastUnlockedLevelMarker = lastUnlockedLevelMarker.getOrThrow;
      world.levelsCompleted.subscribe(gameObject, levelsComplete => {
        // The completed count doubles as the index of the first unfinished level: with 3 complete,
        // the marker goes on button 3. When all are complete there is no such button, so the
        // marker is hidden and no error is logged.
        var allLevelsAreComplete = levelsComplete == world.binding.numberOfLevels;
        _lastUnlockedLevelMarker.gameObject.SetActive(
          !allLevelsAreComplete && buttons.get(levelsComplete).isSome
        );
        buttons.get(levelsComplete).voidFold(
          () => { if (!allLevelsAreComplete) { Log.d.error("Level complete button position is not set?!?!", this); } },
          levelButton => {
            _lastUnlockedLevelMarker.SetParent(levelButton.transform);
            // Puts the marker one sibling slot below the index the button reports for its label.
            _lastUnlockedLevelMarker.SetSiblingIndex(levelButton.getLabelSiblingIndex - 1);
            // Centres the marker on the button's pivot after reparenting.
            _lastUnlockedLevelMarker.localPosition = Vector3.zero;
          }
        );
      });
    }
  }
}
