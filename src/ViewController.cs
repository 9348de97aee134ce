/// <summary>
/// Single-method interfaces, one per button tap a view may handle, plus close contracts. ICloseView
/// and IPopupView declare the same CloseView method.
/// </summary>
public interface IHint
{
    void OnHintBtnTap();
}

public interface IShuffle
{
    void OnShuffleBtnTap();
}

public interface IDic
{
    void OnDictionaryBtnTap();
}

public interface IBonusWords
{
    void OnBonusWordBtnTap();
}

public interface IBack
{
    void OnBackBtnTap();
}

public interface IInvite
{
    void OnInviteBtnTap();
}


public interface ICloseView
{
    void CloseView();
}

public interface IPopupView
{
    void CloseView();
}
