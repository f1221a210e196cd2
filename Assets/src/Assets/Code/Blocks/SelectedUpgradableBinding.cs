/*
 * Drives the detail panel for the selected upgradable item, with all the wiring done in the Init
 * constructor. One subscription combines the selection with MiningTools.set to show or hide the
 * parts that depend on the lock state. The other follows the current level to set the sprite,
 * border colour, title, level number and progress bar. Both subscriptions are tied to the tracker
 * passed in.
 */
using System;
using System.Collections.Immutable;
using Code.Blocks;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Blocks {
  public class SelectedUpgradableBinding : MonoBehaviour {
    [SerializeField, NotNull]
    UnityEngine.UI.Text selectedItemName;
    [SerializeField, NotNull]
    UnityEngine.UI.Text selectedItemDescription;
    [SerializeField, NotNull]
    UnityEngine.UI.Text selectedItemLevelNumber;
    [SerializeField, NotNull]
    UnityEngine.UI.Text selectedItemLevelText;
    [SerializeField, NotNull]
    UnityEngine.UI.Text upgradeText;

    [SerializeField, NotNull] Image selectedItemImage;
    [SerializeField, NotNull] Image selectedItemProgressionSlider;
    [SerializeField, NotNull] SuperOutline border;
    [SerializeField, NotNull] GameObject selectedItemLevelProgress;

    public class Init {
      public Init(SelectedUpgradableBinding backing, IRxVal<UpgradeModel<UpgradeDataWithVisual, LevelData<UpgradeDataWithVisual>>> selectedUpgradable,
                  MinecraftColorsSO minecraftColors, IDisposableTracker tracker) {
        // Set before any sprite is assigned, so every level image keeps its proportions.
        backing.selectedItemImage.preserveAspect = true;

        // Re-runs when the selection, its current level or the set in MiningTools.set changes.
        selectedUpgradable
          .map(upgradeModel => F.t(upgradeModel, upgradeModel.upgradable.miningTool))
          .zip(MiningTools.set, (tpl, miningTools) => tpl.map2(miningTool => miningTool.map(miningTools.Contains).getOrElse(true)))
          .zip(selectedUpgradable.flatMap(_ => _.currentLevel), F.t)
          .subscribe(tracker, tpl => {
            // unlocked is true when the item has no mining tool, and otherwise only when
            // MiningTools.set contains that tool. Locked items get the story-mode hint and lose
            // the level widgets. The upgrade text also needs a next-level price.
            var ((upgradeModel, unlocked), level) = tpl;
            backing.selectedItemDescription.text = unlocked ? upgradeModel.upgradable.description : "Unlock this item by playing story mode.";
            backing.upgradeText.gameObject.SetActive(level.nextLevelPrice.isSome && unlocked);
            backing.selectedItemLevelText.gameObject.SetActive(unlocked);
            backing.selectedItemLevelProgress.gameObject.SetActive(unlocked);
            backing.selectedItemLevelNumber.gameObject.SetActive(unlocked);
          });

        selectedUpgradable.flatMap(_ => _.currentLevel)
                          .subscribe(tracker, upgradableLevel => {
            backing.selectedItemImage.sprite = upgradableLevel.data.visual;
            backing.border.effectColor = minecraftColors.upgradeColor(upgradableLevel.levelIndex);

            // The title comes from the selection's current value, read when the level emits, not
            // from the level itself.
            var upgradable = selectedUpgradable.value.upgradable;
            backing.selectedItemName.text = upgradable.title;
            // No next-level price means the top level, shown as Max. Otherwise the index is shown
            // one-based with two digits, so levelIndex 0 gives 01 and levelIndex 9 gives 10.
            backing.selectedItemLevelNumber.text = upgradableLevel.nextLevelPrice.isNone
              ? "Max"
              : $"{upgradableLevel.levelIndex + 1:00}";
            var t = backing.selectedItemProgressionSlider.transform;
            // The progress bar works through its X scale: the level index is placed within the
            // range 0 to levels.Count, and a NaN or infinite result becomes a scale of 0.
            var scaleX = ((float) upgradableLevel.levelIndex).remap01(new FRange(0, upgradable.levels.Count));
            t.localScale = t.localScale.withX(float.IsNaN(scaleX) || float.IsInfinity(scaleX) ? 0 : scaleX);
          });
      }
    }
  }
}
