/*
 * Rebuilds a settings panel for the builder's current level. The panel has a name field, a text
 * field for each public Level field whose name ends in Color, a level type field and a Close
 * button.
 */
using System;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Ui;
using Assets.Scripts.Lifecycle;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.LevelEditor.Ui.Level
{
    public class LevelSettings : MonoBehaviour
    {
        public void Show()
        {
            var builder = BuilderManager.Instance;
            var level = builder.Level.Value;
            gameObject.SetActive(true);
            transform.DestroyChildren();

            UiElements.AddField(transform, "Name", level.Name, name => {
                // When the builder rejects the name, the panel is rebuilt so the field shows the
                // current name again.
                if (!builder.SetLevelName(name))
                    Show();
            });
            foreach (var field in typeof(Model.Level).GetFields().Where(f => f.Name.EndsWith("Color")))
            {
                UiElements.AddField(transform, field.Name, (string) field.GetValue(level), color => {
                    // Parsing first means text that is not valid hex throws here.
                    // UiElements.AddField catches and logs it before the level field is changed or
                    // colours refreshed.
                    color.hexToColor();
                    field.SetValue(level, color);
                    builder.PrefabProvider.MaterialProvider.UpdateLevelColors(level);
                });
            }
            // Enum.Parse on this flags enum also accepts combinations such as "Race, Arena".
            UiElements.AddField(transform, "LevelType", level.LevelType.ToString(),
                type => level.LevelType = (LevelType) Enum.Parse(typeof(LevelType), type));
            UiElements.AddButton(transform, "Close", () => gameObject.SetActive(false));
        }
    }
}
