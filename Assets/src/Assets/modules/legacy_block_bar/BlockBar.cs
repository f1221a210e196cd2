/*
 * Setting maxActions clones the template into a fresh row of blocks. Setting activeActions
 * recolours them. The lit count is stored, so a rebuild keeps it.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.modules.legacy_block_bar {
  /// <summary>A row of maxActions blocks with the first activeActions lit; clicking a block emits its 1-based number.</summary>
  public class BlockBar : MonoBehaviour {
    [SerializeField] Image blockTemplate;
    [SerializeField] Color litColor = Color.white, unlitColor = new Color(.5f, .5f, .5f);

    readonly List<Image> blocks = new List<Image>();
    readonly Subject<int> _click = new Subject<int>();
    int _activeActions;

    public IObservable<int> click => _click;

    public uint maxActions {
      set {
        foreach (var b in blocks) Destroy(b.gameObject);
        blocks.Clear();
        for (var i = 0; i < value; i++) {
          var block = Instantiate(blockTemplate, transform, false);
          block.gameObject.SetActive(true);
          // This copies i for each block, so each handler pushes its own number; the third block
          // pushes 3.
          var number = i + 1;
          block.gameObject.uiClick().subscribe(gameObject, _ => _click.push(number));
          blocks.Add(block);
        }
        // The template is hidden only after cloning, and each clone is activated itself.
        blockTemplate.gameObject.SetActive(false);
        // Reapplies the stored lit count to the new blocks.
        activeActions = _activeActions;
      }
    }

    public int activeActions {
      set {
        _activeActions = value;
        // A value of 0 or less leaves every block unlit, and a value of Count or more lights them
        // all.
        for (var i = 0; i < blocks.Count; i++) blocks[i].color = i < value ? litColor : unlitColor;
      }
    }
  }
}
