/*
 * A BaseEntity whose myBot link is set by BotController.Initialize.
 */
using UnityEngine;

public class EnemyEntity : BaseEntity
{
    internal BotController myBot;
}
