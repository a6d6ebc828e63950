/*
 * Describes a custom selectable UI element that also handles cancel: its sprite, color and trigger
 * for the disabled-but-highlighted state, per-direction automatic-navigation switches, and a
 * cancel event.
 */
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Rewired.UI.ControlMapper {

    public interface ICustomSelectable : ICancelHandler {

        Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }

        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }

        event UnityAction CancelEvent;
    }
}
