using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WizardUpdater.Control
{
    /// <summary>
    /// Страница мастера. WizardForm показывает Caption и Description в заголовке, а переходы
    /// берёт из GetNextPage/GetPreviousPage: null означает, что в эту сторону перехода нет.
    /// </summary>
    public class WizardPage : UserControl
    {
        private bool _blockForward;
        private bool _blockBack;

        /// <summary>
        /// Изменились BlockForward или BlockBack: WizardForm обновляет кнопки.
        /// </summary>
        public event EventHandler StateChanged;

        public string Caption { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// true - страница стоит под заголовком с Caption и Description; false - заголовок скрыт.
        /// </summary>
        [DefaultValue(true)]
        public bool CompactMode { get; set; } = true;

        [DefaultValue(false)]
        public bool BlockForward
        {
            get { return _blockForward; }
            set
            {
                if (_blockForward == value) return;
                _blockForward = value;
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [DefaultValue(false)]
        public bool BlockBack
        {
            get { return _blockBack; }
            set
            {
                if (_blockBack == value) return;
                _blockBack = value;
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual Type GetNextPage()
        {
            return null;
        }

        public virtual Type GetPreviousPage()
        {
            return null;
        }

        /// <summary>
        /// Вызывается, когда страница становится текущей.
        /// </summary>
        public virtual void InitPage()
        {
        }

        public virtual bool CheckBeforeForward()
        {
            return true;
        }

        public virtual bool CheckBeforeBack()
        {
            return true;
        }

        /// <summary>
        /// false - окно мастера не закрывается.
        /// </summary>
        public virtual bool Cancel()
        {
            return true;
        }
    }
}
