-- ObreLor.Permission 的数据库，可重复载入
DROP TABLE IF EXISTS BaseUser, BaseOrganize, BaseRole, BaseUserRole, BasePermission, BaseResourcePermission, BaseResourcePermissionScope, BaseModule, BaseException;

-- 主键都是字符串：访客的主键是其 IP 地址
CREATE TABLE BaseUser (
    ID varchar(50) PRIMARY KEY,
    UserName varchar(50) NOT NULL,
    RealName varchar(50),
    UserPassword varchar(50),
    CompanyID varchar(50),
    DepartmentID varchar(50),
    WorkgroupID varchar(50),
    IsAdministrator int NOT NULL DEFAULT 0
);

CREATE TABLE BaseOrganize (
    ID varchar(50) PRIMARY KEY,
    FullName varchar(100)
);

CREATE TABLE BaseRole (
    ID varchar(50) PRIMARY KEY,
    RealName varchar(50)
);

CREATE TABLE BaseUserRole (
    UserID varchar(50) NOT NULL,
    RoleID varchar(50) NOT NULL
);

CREATE TABLE BasePermission (
    ID varchar(50) PRIMARY KEY,
    Code varchar(50) NOT NULL,
    FullName varchar(100)
);

-- 资源类别 BaseUser 或 BaseRole
CREATE TABLE BaseResourcePermission (
    ResourceCategory varchar(50) NOT NULL,
    ResourceID varchar(50) NOT NULL,
    PermissionID varchar(50) NOT NULL
);

-- 对象类别 BaseOrganize、BaseRole 或 BaseUser
CREATE TABLE BaseResourcePermissionScope (
    ResourceCategory varchar(50) NOT NULL,
    ResourceID varchar(50) NOT NULL,
    PermissionID varchar(50) NOT NULL,
    TargetCategory varchar(50) NOT NULL,
    TargetID varchar(50) NOT NULL
);

CREATE TABLE BaseModule (
    ID varchar(50) PRIMARY KEY,
    Code varchar(50) NOT NULL,
    FullName varchar(100),
    Enabled int NOT NULL DEFAULT 1,
    SortCode int
);

CREATE TABLE BaseException (
    ID varchar(50) PRIMARY KEY,
    Message text,
    StackTrace text,
    CreateUserID varchar(50),
    CreateDate timestamp
);

INSERT INTO BaseUser (ID, UserName, RealName) VALUES ('demouser', 'demouser', '演示用户');
