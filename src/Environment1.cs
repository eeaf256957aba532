/*
 * Enables Environment card 1 when a plant finishes. It fires at once through OnEventTrigger, not
 * through the request pool used after a win, and its inspector trigger type decides whether it can
 * fire again. The description puts the card name into {0} of the raw text, and nothing is saved.
 */
using System;
using UnityEngine;

class Environment1 : CardEvent
{
    [SerializeField]
    String m_rawDescription;

    public override void OnEnabled()
    {
        OperationObjectController.Singleton.OnOperationObjectPlantEnd += OnOperationObjectPlantEnd;
    }

    public override void OnDisabled()
    {
        OperationObjectController.Singleton.OnOperationObjectPlantEnd -= OnOperationObjectPlantEnd;
    }

    void OnOperationObjectPlantEnd(OperationObject operationObject)
    {
        EventManager.Singleton.OnEventTrigger(this);
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Environment, 1, true);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Environment, 1);

        return string.Format(m_rawDescription, data.Name );
    }

    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Environment, 1);
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
