using UnityEngine;

/// <summary>
/// View of the Train window; the quest guide scrolls its troop list to the troop to train.
/// </summary>
public class TrainView : WindowBaseView
{
    public InstantianObjList m_train_list_inst = new InstantianObjList();
}
