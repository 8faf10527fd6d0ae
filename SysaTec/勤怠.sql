-- 勤怠.mdb のスキーマと初期データ（ビルドが無いときに SQLite で作成する）
CREATE TABLE T設定マスタ (
  区分 TEXT PRIMARY KEY,
  締月 INTEGER,
  締日 INTEGER,
  未登録使用不可 INTEGER,
  二重入力不可 INTEGER,
  外出再入使用不可 INTEGER,
  シフト数 INTEGER,
  パスワード TEXT
);
CREATE TABLE T社員マスタ (
  社員番号 TEXT PRIMARY KEY,
  氏名 TEXT,
  フリガナ TEXT,
  FelicaID TEXT,
  グループコード TEXT,
  在職区分 TEXT
);
CREATE TABLE Tグループマスタ (
  グループコード TEXT PRIMARY KEY,
  グループ名称 TEXT
);
CREATE TABLE Tシフトマスタ (
  シフトコード TEXT PRIMARY KEY,
  シフト名称 TEXT,
  始業時刻 DATETIME,
  終業時刻 DATETIME,
  当日開始日 INTEGER,
  当日開始時刻 DATETIME
);
CREATE TABLE T出退勤時刻 (
  順序番号 INTEGER PRIMARY KEY AUTOINCREMENT,
  FelicaID TEXT,
  社員番号 TEXT,
  打刻種別コード TEXT,
  シフトコード TEXT,
  時刻 DATETIME
);
INSERT INTO T設定マスタ VALUES ('CTRL', 0, 99, 0, 0, 0, 1, '0000');
INSERT INTO Tシフトマスタ VALUES ('1', '日勤', '2000-12-31 09:00:00', '2000-12-31 18:00:00', 0, '2000-12-31 05:00:00');
