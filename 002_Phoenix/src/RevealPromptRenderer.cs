/*
 * Binds the generic prompt renderer base to RevealPromptData and adds no behavior of its own.
 */
using UnityEngine;
using phoenix;

public sealed class RevealPromptRenderer : BasePromptRenderer<RevealPromptData> { }
