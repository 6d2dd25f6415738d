// Stand-in for the CSLA .NET framework (Csla, Csla.Data, Csla.Web), which no registry serves: only the
// members that SIVApp calls, written from its callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web.UI;

namespace Csla
{
    /// <summary>
    /// Data cujo texto usa o formato padrão definido em SetDefaultFormatString.
    /// </summary>
    [Serializable]
    public struct SmartDate
    {
        private static string _formatoPadrao = "d";
        private readonly DateTime _data;

        public SmartDate(DateTime data)
        {
            _data = data;
        }

        public DateTime Date
        {
            get { return _data; }
        }

        public static void SetDefaultFormatString(string formato)
        {
            _formatoPadrao = formato;
        }

        public override string ToString()
        {
            return _data == DateTime.MinValue ? string.Empty : _data.ToString(_formatoPadrao);
        }
    }

    /// <summary>
    /// Objeto de negócio editável: BeginEdit guarda uma cópia do estado, CancelEdit a restaura e
    /// ApplyEdit mantém as alterações e descarta a cópia.
    /// </summary>
    [Serializable]
    public abstract class BusinessBase<T> where T : BusinessBase<T>
    {
        private object[] _copia;

        private static FieldInfo[] Campos
        {
            get { return typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }
        }

        public void BeginEdit()
        {
            _copia = Campos.Select(c => c.GetValue(this)).ToArray();
        }

        public void CancelEdit()
        {
            if (_copia == null) return;
            var campos = Campos;
            for (int i = 0; i < campos.Length; i++) campos[i].SetValue(this, _copia[i]);
            _copia = null;
        }

        public void ApplyEdit()
        {
            _copia = null;
        }
    }
}

namespace Csla.Data
{
    public static class DataMapper
    {
        /// <summary>
        /// Atribui cada propriedade pública gravável nomeada por uma chave, convertendo o valor postado.
        /// </summary>
        public static void Map(IDictionary origem, object destino)
        {
            foreach (DictionaryEntry item in origem)
            {
                PropertyInfo propriedade = destino.GetType().GetProperty((string)item.Key);
                if (propriedade == null || !propriedade.CanWrite) continue;

                object valor = item.Value;
                if (valor != null && !propriedade.PropertyType.IsInstanceOfType(valor))
                    valor = TypeDescriptor.GetConverter(propriedade.PropertyType).ConvertFrom(null, CultureInfo.CurrentCulture, valor);
                propriedade.SetValue(destino, valor, null);
            }
        }
    }
}

namespace Csla.Web
{
    public class SelectObjectArgs : EventArgs
    {
        public object BusinessObject { get; set; }
    }

    public class UpdateObjectArgs : EventArgs
    {
        public UpdateObjectArgs(IDictionary values)
        {
            Values = values;
        }

        public IDictionary Values { get; private set; }
    }

    /// <summary>
    /// Fonte de dados cujos objetos vêm dos eventos SelectObject e UpdateObject da página.
    /// </summary>
    public class CslaDataSource : DataSourceControl
    {
        private CslaDataSourceView _view;

        public event EventHandler<SelectObjectArgs> SelectObject;

        public event EventHandler<UpdateObjectArgs> UpdateObject;

        protected override DataSourceView GetView(string viewName)
        {
            return _view ?? (_view = new CslaDataSourceView(this));
        }

        /// <summary>
        /// Faz os controles ligados a esta fonte buscarem os dados novamente.
        /// </summary>
        public override void DataBind()
        {
            ((CslaDataSourceView)GetView(null)).Alterar();
        }

        private class CslaDataSourceView : DataSourceView
        {
            private readonly CslaDataSource _fonte;

            public CslaDataSourceView(CslaDataSource fonte) : base(fonte, "Default")
            {
                _fonte = fonte;
            }

            public override bool CanUpdate
            {
                get { return true; }
            }

            public void Alterar()
            {
                OnDataSourceViewChanged(EventArgs.Empty);
            }

            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
            {
                var args = new SelectObjectArgs();
                if (_fonte.SelectObject != null) _fonte.SelectObject(_fonte, args);

                // Uma lista liga como linhas, um objeto como uma linha, nenhum como nenhuma linha.
                if (args.BusinessObject == null) return new object[0];
                return args.BusinessObject as IEnumerable ?? new[] { args.BusinessObject };
            }

            protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
            {
                if (_fonte.UpdateObject != null) _fonte.UpdateObject(_fonte, new UpdateObjectArgs(values));
                return 1;
            }
        }
    }
}
