namespace DormeVo.Model.ViewModel
{
    // ModelInfo.cs 写了 using DormeVo.Model.ViewModel，但不用其中任何类型。
    // 命名空间至少要有一个类型才存在，所以这里放一个内部占位类。
    internal class ViewModelPlaceholder
    {
    }
}
