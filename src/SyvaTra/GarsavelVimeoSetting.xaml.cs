using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Days.Tools;
using Days.GarsavelPlugIn;

using BraveTec.Properties;

namespace SyvaTra {
	public partial class GarsavelVimeoSetting : UserControl {
		/// <summary>
		/// Raised with the rebuilt JSON string. With no subscriber, changes are built and dropped.
		/// </summary>
		public event UpdateParameterHandler UpdateParameter;

		//元の設定ファイルの文字列
		string orig = String.Empty;

		//コンストラクタ
		public GarsavelVimeoSetting(string json) {
			// コンポーネントの初期化
			InitializeComponent();

			// データの表示
			Initialize(json);
		}

		//初期化
		void Initialize(string jsonString) {
			// Kept so each change rebuilds the output from the settings first passed in, not from
			// earlier edits.
			orig = jsonString;

			// 変数に切り分け
			dynamic p = Days.Tools.Json.Parse(jsonString);
			if (p.IsDefined("DisplayName")) {
				textDisplayName.Text = p.DisplayName;
			}
			if (p.IsDefined("bComment")) {
				ckComment.IsChecked = string.Compare(p.bComment, "true", true)== 0;
			}
			if (p.IsDefined("UserID")) {
				UserID.Text = p.UserID;
			}

			// 表示文字列
			ServiceNameLabel.Content = BraveTec.Properties.Resources.RES__strVimeo;
			labelDisplayName.Content = BraveTec.Properties.Resources.RES_strDisplayName;
			ckComment.Content        = BraveTec.Properties.Resources.RES_strUpLoadComment;
			UserIDLabel.Content      = BraveTec.Properties.Resources.RES_strUserAccount;
		}

		//変更された
		private void Button_Checked_UpLoad(object sender, RoutedEventArgs e) { MakeParameter(); }
		private void Button_Unchecked_UpLoad(object sender, RoutedEventArgs e) { MakeParameter(); }
		/// <summary>
		/// Despite the name, this is wired to TextChanged, so the host gets new JSON on every
		/// keystroke.
		/// </summary>
		private void TexBox_LostFcus_DisplayName(object sender, RoutedEventArgs e) { MakeParameter(); }

		//改変後のパラメータを作成
		void MakeParameter() {
			// 変数に切り分け
			dynamic p = Json.Parse(orig);

			// パラメータを作る
			Dictionary<string, string> dic = new Dictionary<string, string>();

			if (p.IsDefined("Name"))
				dic.Add("Name", p.Name); //設定本体
			if (p.IsDefined("ID"))
				dic.Add("ID", p.ID); //ID
			if (p.IsDefined("UserID"))
				dic.Add("UserID", p.UserID); //ユーザーアカウント
			dic.Add("DisplayName", textDisplayName.Text); //ウインドウ上の名前
			// bool?.ToString() gives "True" or "False", which Initialize reads back
			// case-insensitively. An indeterminate box gives an empty string.
			dic.Add("bComment", ckComment.IsChecked.ToString()); //コメントも上げるか
			dic.Add("Context", String.Empty);

			// Only Name, ID and UserID are carried over from the original settings; any other key
			// in them is absent from the JSON sent back. Context is always sent empty.
			string param = Json.CreateJson(dic).ToString();

			//コールバックが登録されていたら呼ぶ
			if (UpdateParameter != null) UpdateParameter(param);
		}
	}
}
