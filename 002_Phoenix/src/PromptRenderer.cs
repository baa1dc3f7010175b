/*
 * Binds the generic prompt renderer base to PromptData and adds no behavior of its own.
 */
using UnityEngine;
using phoenix;

public sealed class PromptRenderer : BasePromptRenderer<PromptData> { }
